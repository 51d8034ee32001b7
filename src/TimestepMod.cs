using UnityEngine;

[System.Serializable]
public class TimestepMod : MonoBehaviour {
	
	//Simply changes the fixed timestep based on the timescale, so the game doesn't get jerky when timescale is changed
	
	public float timeStep;
	
	public TimestepMod() {
		this.timeStep = 0.02f;
	}

	public void Update () {
		// The physics step scales with timeScale, so the number of physics steps per game second
		// stays the same; at half speed the step is 0.01 s.
		Time.fixedDeltaTime = (timeStep * Time.timeScale);
	}
}
