using UnityEngine;

[System.Serializable]
public class EVolControl : MonoBehaviour {
	
	private float regVol = 1.0f;
	private float calcVol = 1.0f;
	
	// Time Effect (slows volume and pitch with time)
	public bool timeEffect = true;
	private float initPitch = 1.0f;
	
	// Randomly Modulates Volume and Pitch
	public bool randMod = true;
	public float rand = 0.075f;

	private float calcRand;
	
	public void Start () {
		// The clip's starting volume is the base that the effects volume from PauseMenu scales
		// each frame.
		regVol = transform.audio.volume;
		initPitch = transform.audio.pitch;
		ModSound();
		
		// Only Calculate Randomness Once
		calcRand = Random.Range(-rand,rand);
    }
    
    public void Update() {
    	ModSound();
	}
	
	public void ModSound() {
		if( Camera.main.GetComponent( typeof (PauseMenu) ) ) {
			calcVol = regVol * ((PauseMenu)Camera.main.GetComponent(typeof(PauseMenu))).eVol;
		
			// Time Effect
			// Pitch is rebuilt from the starting pitch every frame, so the random offset added
			// below never accumulates.
			if( timeEffect) {
				transform.audio.pitch = initPitch * Time.timeScale;
			} else {
				transform.audio.pitch = initPitch;
			}
			
			// Randomness
			if( randMod && ((PauseMenu)Camera.main.GetComponent(typeof(PauseMenu))).eVol > 0 )  {
				// Volume		
				calcVol += calcRand;
				// Pitch
				transform.audio.pitch = transform.audio.pitch + calcRand;
			}
			
			// Assign Final
			transform.audio.volume = calcVol;
		}
	}
	
}
