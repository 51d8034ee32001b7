using UnityEngine;

[System.Serializable]
public class GodLevel : MonoBehaviour {
	
	// Current God Experience Values
	public int godLevel = 1;
	public int experience;
	public int nextLevel = 100;
	public int lastLevel;
	
	// Curve for The Level System
	public float curve = 1.5f;
	
	// Autosave
	public float autosaveInterval = 2f;
	float lastSave;
	
	// GUI
	public GameObject glGUI;
	private GameObject newGUI;
	
	public float barWidth = 200;
	public float barHeight = 15;
	public float levelFrac;
	public string text;
	
	// Maintains GUI, Checks for Level Up, Autosaves
	public void Awake()
	{			
		// Get/Set Player Prefs
		experience = PlayerPrefs.GetInt("exp",0);
		// Level and experience come back from the saved keys "exp" and "GL", starting at level 1
		// with no experience.
		godLevel = PlayerPrefs.GetInt("GL",1);
		
		// Set Nex Exp Value
		NextLevel();
		
		// Create GUI
		newGUI = (GameObject)Instantiate(glGUI, Vector3.zero, Quaternion.Euler(0, 0, 0));
	}
	
	public void Update()
	{							
		// Level Up System
		if( newGUI != null ) {		// Don't Run if no GUI
			// Update Player & God Level
			
			if( experience >= nextLevel ) {
				godLevel++;
				NextLevel();
			}
			
			// Autosave Player Prefs
			if( Time.realtimeSinceStartup >= lastSave + autosaveInterval) {
				PlayerPrefs.SetInt("exp", experience);
				PlayerPrefs.SetInt("GL", godLevel);
				lastSave = Time.realtimeSinceStartup;
				
				if( GameObject.FindWithTag("KongStats") ) {
					GameObject.FindWithTag("KongStats").BroadcastMessage("Exp", experience,SendMessageOptions.DontRequireReceiver);
					
					GameObject.FindWithTag("KongStats").BroadcastMessage("GodLevel", godLevel, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		else
		{
			// If Your GUI was destroyed [after ship destruction, new one]
			newGUI = (GameObject)Instantiate(glGUI, Vector3.zero, Quaternion.Euler(0, 0, 0));
		}
	}
	
	public void NextLevel() {
		// Level thresholds are level^curve*100: with curve 1.5, level 2 spans 100 to 282
		// experience.
		nextLevel = (int)(Mathf.Pow( godLevel, curve) * 100);
		
		lastLevel = (int)(Mathf.Pow( godLevel-1, curve) * 100);
		
		// Upgrade Damage of Lasers
		PlayerPrefs.SetFloat("laserDamage", 200f * (Mathf.FloorToInt(godLevel/4) + 1) );
	}
	
	public void OnGUI()
	{
		int curExp;
		int reqExp;
		
		// Center GUI
		float xPos = (Screen.width - barWidth) / 2;
		Rect inset = newGUI.guiTexture.pixelInset;
		inset.xMin = xPos;
		newGUI.guiTexture.pixelInset = inset;
		
		// Create GUI
		float yPos = Screen.height - (5 + barHeight);
		inset = newGUI.guiTexture.pixelInset;
		inset.yMin = yPos;
		newGUI.guiTexture.pixelInset = inset;
		
		// Level Text Last as Possible
		int xOffset = Screen.width/2;
		Vector2 offset = newGUI.guiText.pixelOffset;
		offset.x = xOffset;
		newGUI.guiText.pixelOffset = offset;
		float yOffset = Screen.height - (10 + barHeight);
		offset = newGUI.guiText.pixelOffset;
		offset.y = yOffset;
		newGUI.guiText.pixelOffset = offset;
		
		// Experience Text
		curExp = experience - lastLevel;
		reqExp = nextLevel - lastLevel;
		text = "GodLevel: " + godLevel.ToString() + " || Exp To Next: " + curExp.ToString() + "/" + reqExp.ToString();
		newGUI.guiText.text = text;
		
		// Change GUI by Frac Progress
		levelFrac = Mathf.Clamp01( (curExp*1f) / (reqExp*1f) );
		
		float width = levelFrac*barWidth;
		inset = newGUI.guiTexture.pixelInset;
		inset.width = width;
		newGUI.guiTexture.pixelInset = inset;
		
		float height = barHeight;
		inset = newGUI.guiTexture.pixelInset;
		inset.height = height;
		newGUI.guiTexture.pixelInset = inset;
	}
	
	// Function To from other scripts to Save Experience
	public void Experience( int exp)
	{
		experience += exp;
	}
}
