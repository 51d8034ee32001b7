/*
 * Shows the splash for 2.5 seconds, then loads the Menu scene, or loads it sooner on any key
 * press.
 */
using UnityEngine;

[System.Serializable]
public class Splash : MonoBehaviour {

	private float startTime;
	
	public Splash() {}

	public void Start () {
		startTime = Time.time;
	}
	
	public void Update () {
		
		// Both branches lead to LoadMenu; the else only means that a key press makes no difference
		// once the time is up.
		if(!(Time.time < (startTime + 2.5f)))
			LoadMenu();
		else if(Input.anyKeyDown)
			LoadMenu();
		
	}
	
	public void LoadMenu () {
		Application.LoadLevel("Menu");
	}

}
