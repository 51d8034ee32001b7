/*
 * Tracks play statistics in PlayerPrefs and, when the host page's stats API has connected, submits
 * them to it. Start asks the page to initialise the API and call back OnKongregateAPILoaded, which
 * flips isKongregate and stores the user details. Update counts level changes through NewLevel,
 * sends play time every reportDelay seconds, and refreshes an on-screen session timer. Other
 * scripts report actions through GPUse, SpawnUse, Exp and GodLevel.
 */
using UnityEngine;

[System.Serializable]
public class KongStats : MonoBehaviour {
	
	public bool isKongregate = false;
	public int userId = 0;
	public string username;
	public string gameAuthToken;
	
	public float reportDelay;
	private int lastReport;
	private int prevLevel = -1;
	private float playTime;
	
	public GameObject timeInfoGUI;
	private GameObject tInfo;
	
	private bool started;
	
	public KongStats() {
		username = "Guest";
		gameAuthToken = string.Empty;
		reportDelay = 5.0f;
	}

	public void Start() {
		// The first argument of the callback names the GameObject to message, so this object must
		// be called KongStats for the reply to arrive.
		Application.ExternalEval(
        		"if(typeof(kongregateUnitySupport) != 'undefined') {" +
        		" kongregateUnitySupport.initAPI('KongStats', 'OnKongregateAPILoaded');" +
        		"};"
	    );
        	// Keeping the object across loads is what lets prevLevel and the report timer survive
        	// level changes.
        	DontDestroyOnLoad(gameObject);
	}
	
	public void OnKongregateAPILoaded (object userInfoString)
	{
	    isKongregate = true;
	    // The reply is expected as id|name|token. int.Parse throws if the first part is not a
	    // whole number.
	    var infoParts = userInfoString.ToString().Split('|');
	    userId = int.Parse(infoParts[0]);
	    username = infoParts[1];
	    gameAuthToken = infoParts[2];
	}
	
	public void Update () {
		playTime = Time.realtimeSinceStartup;
		
		//check if new level is loaded
		if (Application.loadedLevel != prevLevel){
			this.NewLevel();
		}
		
		//report to kongregate
		if(isKongregate){
			// lastReport starts at 0, so the first report adds all time since startup.
			if(!(Time.realtimeSinceStartup < (lastReport + reportDelay))){
				// With lastReport 10 and a realtime of 15.6, RoundToInt(5.6) = 6 seconds are
				// added, and lastReport becomes 15.
				var sLength = PlayerPrefs.GetInt("TotalPlayTime", 0) + Mathf.RoundToInt(Time.realtimeSinceStartup - lastReport);
				PlayerPrefs.SetInt("TotalPlayTime", sLength);
				if(isKongregate)
					Application.ExternalCall("kongregate.stats.submit", "Max Play Time", Mathf.RoundToInt(playTime));
				if(isKongregate)
					Application.ExternalCall("kongregate.stats.submit", "Total Play Time", sLength);
				lastReport = (int) Time.realtimeSinceStartup;
			}
		}
		
		if (tInfo != null) {
			// Rounds the session time to tenths: 123.456 becomes 1234.56, then 1235, then 123.5.
			tInfo.guiText.text = "Total Time This Session: " + (Mathf.RoundToInt((playTime * 10.0f)) / 10.0f).ToString() + " Seconds";
			var offset = tInfo.guiText.pixelOffset;
			// Places the timer 10 pixels in from the right and bottom edges.
			offset.x = Screen.width - 10;
			offset.y = 10;
			tInfo.guiText.pixelOffset = offset;
		}
		

	}
	
	public void NewLevel() {
		// prevLevel is set first so that NewLevel runs once per level change.
		prevLevel = Application.loadedLevel;
		//report to kongregate
		if(isKongregate){
			// Level 0 is not counted, and the first non-zero level of a session also counts one
			// play.
			if(Application.loadedLevel != 0){
				var levelsLoaded = PlayerPrefs.GetInt("LevelsLoaded", 0) + 1;
				PlayerPrefs.SetInt("LevelsLoaded", levelsLoaded);
				if(isKongregate)
					Application.ExternalCall("kongregate.stats.submit", "Levels Loaded", levelsLoaded);
				
				if(!started){
					var timesPlayed = PlayerPrefs.GetInt("TimesPlayed", 0) + 1;
					PlayerPrefs.SetInt("TimesPlayed", timesPlayed);
					if(isKongregate)
						Application.ExternalCall("kongregate.stats.submit", "Times Played", timesPlayed);
					started = true;
				}
			}
		}
		
		// A new timer object is made on every level change, whether or not the API is connected.
		tInfo = (Instantiate(timeInfoGUI, new Vector3(0,0,0), Quaternion.Euler(new Vector3(0,0,0))) as GameObject);
		
	}
	
	public void GPUse(string type) {
		if(type == "editor"){
			var editors = PlayerPrefs.GetInt("EditorsUsed", 0) + 1;
			PlayerPrefs.SetInt("EditorsUsed", editors);
			if(isKongregate)
				Application.ExternalCall("kongregate.stats.submit", "Editors Used", editors);
		} else if(type == "physics"){
			var physics = PlayerPrefs.GetInt("PhysicsUsed", 0) + 1;
			PlayerPrefs.SetInt("PhysicsUsed", physics);
			if(isKongregate)
				Application.ExternalCall("kongregate.stats.submit", "Physics Used", physics);
		} else if(type == "weapon"){
			var weapons = PlayerPrefs.GetInt("WeaponsUsed", 0) + 1;
			PlayerPrefs.SetInt("WeaponsUsed", weapons);
			if(isKongregate)
				Application.ExternalCall("kongregate.stats.submit", "Weapons Used", weapons);
		} else if(type == "spawn"){
			var spawns = PlayerPrefs.GetInt("SpawnsUsed", 0) + 1;
			PlayerPrefs.SetInt("SpawnsUsed", spawns);
			if(isKongregate)
				Application.ExternalCall("kongregate.stats.submit", "Spawns Used", spawns);
		}
		// GodPowersUsed goes up for every call, including a type that matches none of the four
		// categories above.
		var gPowers = PlayerPrefs.GetInt("GodPowersUsed", 0) + 1;
		PlayerPrefs.SetInt("GodPowersUsed", gPowers);
		if(isKongregate)
			Application.ExternalCall("kongregate.stats.submit", "GodPowers Used", gPowers);
	}
	
	public void SpawnUse() {
		var oSpawns = PlayerPrefs.GetInt("ObjectSpawns", 0) + 1;
		PlayerPrefs.SetInt("ObjectSpawns", oSpawns);
		if(isKongregate)
			Application.ExternalCall("kongregate.stats.submit", "Object Spawns", oSpawns);
	}
	
	public void Exp(int exp) {
		if(isKongregate)
			Application.ExternalCall("kongregate.stats.submit", "Experience", exp);
	}
	
	public void GodLevel(int gl) {
		if(isKongregate)
			Application.ExternalCall("kongregate.stats.submit", "GodLevel", gl);
	}

}
