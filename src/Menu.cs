/*
 * Draws the main menu with IMGUI and switches between its screens through menuLevel, which OnGUI
 * reads each call to pick what to draw. Start creates the stats objects when none exist and loads
 * the saved deity name. On non-web builds it also records the current fullscreen state and quality
 * level. Other objects bring the menu back to the main screen through EndCredits or Return. Return
 * also disables the multiplayer component that the Multiplayer button enables.
 */
using UnityEngine;


[System.Serializable]
public class Menu : MonoBehaviour {
	//GUI Variables
	public float menuWidth = 100;
	public float menuHeight = 100;
	public float menuWidth2 = 100;
	public float menuHeight2 = 100;
	public float buttonWidth = 125;
	public float buttonHeight = 20;
	public float buttonOffset = 50;
	public float toggleWidth = 125;
	public float toggleHeight = 20;
	public float firstButtonHeight = 75;
	
	//Kongregate
	public GameObject kongStats;
	public GameObject gjStats;
	
	public GameObject credits;
	public string gName = "God";
	private GameObject co;
	
	// Multiplayer
	public Component multiplayer;
	public bool isMultiplayer;
	
	
	public GUISkin newSkin;
	
	public MenuLevels menuLevel;
	
	public void Start () {
		// Both stats objects are created only when no object tagged KongStats exists. Each clone
		// is renamed to its prefab's name, dropping the (Clone) suffix that Instantiate adds.
		if(!GameObject.FindWithTag("KongStats"))
		{
			GameObject newKS = (GameObject)Instantiate(kongStats, new Vector3(0,0,0), Quaternion.Euler(new Vector3(0,0,0)));
			newKS.name = kongStats.name;
			
			GameObject newGJ = (GameObject)Instantiate(gjStats, new Vector3(0,0,0), Quaternion.Euler(new Vector3(0,0,0)));
			newGJ.name = gjStats.name;
		}
		
		Screen.showCursor = true;
		Screen.lockCursor = false;
		
		gName = PlayerPrefs.GetString("Name", "God");
		
		if( !Application.isWebPlayer ) {
			// Auto/First Original Screen/Quality Save
			
			if( Screen.fullScreen) {
				PlayerPrefs.SetInt("fullscreen", 1);
			}
			else
			{
				PlayerPrefs.SetInt("fullscreen", 0);
			}
			
			// This overwrites any saved value with the current quality index on each start, under
			// the same key that ImageEffectSet reads.
			int qL = QualitySettings.GetQualityLevel();
			PlayerPrefs.SetInt("quality", qL);
			
		}
	}
	
	public void OnGUI()
	{
		GUI.skin = newSkin;
		
		// Adds Quit Button
		if( !Application.isWebPlayer ) {
			float width = 200;
			float height = 35;
			
			Rect quitBox = new Rect ( (Screen.width - width) / 2, Screen.height - height - 10, width, height);
			
			if(GUI.Button(quitBox,"Quit Game")) Application.Quit();
		}

		if( menuLevel == MenuLevels.MainMenu) {
			// A title and any buttons on the front page
			GUI.Box(new Rect(Screen.width/2-menuWidth*.5f, 100, menuWidth, 30), "Welcome to GodSpace");
			GUI.Box(new Rect(Screen.width/2-menuWidth*.5f, 135, menuWidth, menuHeight), "");

			// Buttons stack from y = 75 + firstButtonHeight in steps of buttonOffset. With the
			// defaults, that puts them at 150, 200, 250, 300 and 350.
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight, buttonWidth, buttonHeight), "Level Select")) {
				menuLevel = MenuLevels.LevelSelect;
			}
			
			if(isMultiplayer) {
				if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset, buttonWidth, buttonHeight), "Multiplayer")) {
					menuLevel = MenuLevels.Multiplayer;
					((Behaviour)multiplayer).enabled = true;
				}
			}
			else
			{
				// Its return value is ignored, so this button is drawn but clicking it changes
				// nothing.
				GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset, buttonWidth, buttonHeight), "Multiplayer Coming Soon");
			}
			
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset*2, buttonWidth, buttonHeight), "Load Game")) {
				// Load Game acts only when the sObjsLength key exists. Time scale is set back to 1
				// along with the load request.
				if(PlayerPrefs.HasKey("sObjsLength")) {
					Application.LoadLevel("Loaded Level");
					Time.timeScale = 1;
				}
			}
			
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset*3, buttonWidth, buttonHeight), "Rename Deity")) {
				menuLevel = MenuLevels.Rename;
			}
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset*4, buttonWidth, buttonHeight), "Credits")) {
				menuLevel = MenuLevels.Credits;
				// The credits object is parented to this menu, and EndCredits sets the screen back
				// to the main menu.
				co = (GameObject)Instantiate(credits, new Vector3(0,0,0), Quaternion.Euler(0, 0, 0));
				co.transform.parent = this.transform;
			}
		}
		// These are separate ifs rather than else-ifs. A click that changes menuLevel earlier in
		// the call means the new screen is drawn in the same OnGUI pass.
		if(menuLevel == MenuLevels.LevelSelect) {
			// Level Select Stuff Here
			// A title and any buttons on the front page
			GUI.Box(new Rect(Screen.width/2-menuWidth2*.5f, 100, menuWidth2, 30), "Level Select: ");
			GUI.Box(new Rect(Screen.width/2-menuWidth2*.5f, 135, menuWidth2, menuHeight2), "");
		
			// Return to Main Menu
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight, buttonWidth, buttonHeight), "Back to Main Menu")) {
				menuLevel = MenuLevels.MainMenu;
			}

			// Tutorial
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset, buttonWidth, buttonHeight), "Tutorial System")) {
				Application.LoadLevel("Tutorial System");
			}
			
			// Alpha Centauri
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset*2, buttonWidth, buttonHeight), "Alpha System")) {
				Application.LoadLevel("Alpha System");
			}
			
			// Betelgeuse & Sol
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset*3, buttonWidth, buttonHeight), "Betelgeuse System")) {
				Application.LoadLevel("Betelgeuse System");
			}
			
			// Sirius & Unknown
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset*4, buttonWidth, buttonHeight), "Unknown System")) {
				Application.LoadLevel("Unknown System");
			}
			
			// Sandbox
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset*5, buttonWidth, buttonHeight), "Empty Sector")) {
				Application.LoadLevel("Empty Sector");
			}

		}
		if (menuLevel == MenuLevels.Rename) {
			GUI.Box(new Rect(Screen.width/2-menuWidth*.5f, 100, menuWidth, 30), "Rename Your Deity");
			GUI.Box(new Rect(Screen.width/2-menuWidth*.5f, 135, menuWidth, menuHeight), "");
		
			// Return to Main Menu
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight, buttonWidth, buttonHeight), "Back to Main Menu")) {
				menuLevel = MenuLevels.MainMenu;
				// Leaving reloads the saved name, which discards unsaved edits. gName is used only
				// as the fallback when no name was saved.
				gName = PlayerPrefs.GetString("Name", gName);
			}
			
			// TextField returns the edited text on each call, so gName holds unsaved edits until
			// Save Name writes them.
			gName = GUI.TextField(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset *1, buttonWidth, buttonHeight), gName);
			
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset*2, buttonWidth, buttonHeight), "Save Name")) {
				PlayerPrefs.SetString("Name", gName);
			}
			
			if(GUI.Button(new Rect(Screen.width /2 - buttonWidth*0.5f, 75 + firstButtonHeight + buttonOffset*3, buttonWidth, buttonHeight), "Reset Name")) {
				// Reset restores the saved name like the back button does, but stays on this
				// screen.
				gName = PlayerPrefs.GetString("Name", gName);
			}
		}
	}
	
	public void EndCredits()
	{
		menuLevel = MenuLevels.MainMenu;
	}
	
	public void Return()
	{
		// The cast requires that the multiplayer component is a Behaviour.
		menuLevel = MenuLevels.MainMenu;
		((Behaviour)multiplayer).enabled = false;
	}
}
