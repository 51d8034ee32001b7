using UnityEngine;

[System.Serializable]
public class FacePlayer : MonoBehaviour {
	
	public FacePlayer() {}

	/// <summary>
	/// Objects within 10 units of the camera stop turning toward it.
	/// </summary>
	public void Update () {
	
		//Check Distance to player, if greater than certain distance, look at it
		if (!(Vector3.Distance(Camera.main.transform.position, transform.position) < 10.0f))
			this.transform.LookAt(Camera.main.transform);
	
	}
}
