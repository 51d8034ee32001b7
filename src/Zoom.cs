/*
 * Zooms the main camera to zoomFOV while the Zoom button is held and restores the earlier field of
 * view on release.
 */
using UnityEngine;

[System.Serializable]
public class Zoom : MonoBehaviour {

	private float initialFOV;
	public float zoomFOV;
	
	public Zoom() {
		initialFOV = 60.0f;
		zoomFOV = 40.0f;
	}

	public void Update () {
	
		if (Input.GetButtonDown("Zoom")){
			if (Camera.main.fov != zoomFOV){
				// Saving the current view on each press means a changed base view is restored,
				// rather than the default 60.
				initialFOV = Camera.main.fov;
				Camera.main.fov = zoomFOV;
			}
			else
				Camera.main.fov = initialFOV;
		}
		
		// Release always restores, so the zoom lasts only as long as the button is held.
		if (Input.GetButtonUp("Zoom")) 
			Camera.main.fov = initialFOV;
		
	}
}
