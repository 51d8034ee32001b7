/*
 * Sets this object's music volume every frame from the player's music setting and keeps the object
 * alive across scene loads. The setting comes from the main camera's PauseMenu when one exists,
 * otherwise from saved prefs with 0.75 as the default. In streaming mode, Start begins a download
 * and Update starts playback once the clip is ready.
 */
using UnityEngine;

[System.Serializable]
public class MVolControl : MonoBehaviour {
	
	private float regVol = 1.0f;	// Forced Regular Volume
	private float calcVol = 1.0f;	// Calculated Volume
	
	public bool streaming = false;
	
	public string url = "http://incompetech.com/music/royalty-free/mp3-royaltyfree/Frozen%20Star.mp3";

	private bool loaded;			// For streaming audio loading
	
	public void Start () {
		
		// regVol keeps the volume set on the source, so the setting always scales that base value
		// instead of compounding every frame.
		regVol = transform.audio.volume;
		transform.audio.volume = regVol * PlayerPrefs.GetFloat("MusicVolume",0.75f);
		
		DontDestroyOnLoad(this.gameObject);
		
		if (streaming) {
			this.audio.playOnAwake = false;
			WWW www = new WWW(url);
			this.audio.clip = www.GetAudioClip(true, true);
		}	
    }
    
    public void Update() {
    	
    	ModSound();
    	
    	// Plays Music once Clip is Loaded
    	if( streaming && this.audio.clip.isReadyToPlay && !loaded) {
    		this.audio.Play();
    		loaded = true;
    	}
    	
	}
	
	public void ModSound() {
		if( Camera.main.GetComponent( typeof (PauseMenu) ) ) {
			calcVol = regVol * ((PauseMenu)Camera.main.GetComponent(typeof(PauseMenu))).mVol;
		}
		else
		{
			calcVol = regVol * PlayerPrefs.GetFloat("MusicVolume",0.75f);
		}
		// Assign Final
		transform.audio.volume = calcVol;
	}
}
