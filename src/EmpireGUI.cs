using UnityEngine;

[System.Serializable]
public class EmpireGUI : MonoBehaviour {
	
	public GameObject[] empires;
	
	int menuLevel = 0;	// Determines which menu you are in.
						// 0 = none, 1 = empire management
	
	public GUISkin newSkin;
	
	// For changing Exisiting GO Settings
	public int empireInt = 0;
	// For seeing if the value has changed since last frame
	private int lastFInt = -1;
	
	// For changing the Template Settings
	public GameObject[] ships;
	
	public GameObject[] frigates;		// Frigate classes
	public int frigateInt = 0;

	// Frigate: Error Prevention
	private int loadedFInt;
	private bool fIntSet;
	
	public void Awake () {
		// Empires are found by tag once, so their order here fixes the slider index and the empire
		// whose settings are saved.
		empires = GameObject.FindGameObjectsWithTag("Empire");
		
		for( int i = 0; i < empires.Length; i++) {
			//If Key is not empty
			if( PlayerPrefs.HasKey(empires[i].name + "AT")) {
				Load(i);
			}
		}
		fIntSet = false;
	}
	
	public void OnGUI() {
		GUI.skin = newSkin;
		
		if (menuLevel == 1) {
			MainEmpire();
		}
	}
	
	public void EmpireMenu( bool display) {

		if ( display) {
			menuLevel = 1;
		}
		else {
			menuLevel = 0;
		}
	}
	
	public void MainEmpire() {
		// Constants & Variables to Organize and Customize GUI
		
		int boxWidth = 600, boxHeight = 325;
		
		float bw = 170;
		float bh = 25;
		float px = 200;
		int column = 1;
		float py = 30;
		
		int lastY = 2;
		
		// Create Background & BeginGroup
		GUI.BeginGroup(new Rect((Screen.width - boxWidth)/2, Screen.height*.15f, boxWidth, boxHeight));
			GUI.Box(new Rect(boxWidth*0.25f,0, boxWidth*0.5f,30),"Empire Management");
		    GUI.Box(new Rect(0,35,boxWidth,boxHeight-35),"");
		     
		    // Change Empires
			empireInt = (int)GUI.HorizontalSlider(new Rect(15, (lastY+1)*py, boxWidth-30, bh), empireInt, 0, empires.Length-1);
			
			// Get Target Empire
			GameObject go = empires[empireInt];
			
			// Display Empire Name
			GUI.Box(new Rect(15,lastY*py,boxWidth-30,bh),go.name);
			
			// Buttons & Stuff on GUI
		     
		     // War Hunger Toggle
		    
		     bool gvWarHunger = ((Empire)go.GetComponent(typeof(Empire))).warHungry;
		     lastY += 2;
		     
		     // Toggle War Hunger
		     gvWarHunger = GUI.Toggle(new Rect(15, lastY*py, bw-65, bh), gvWarHunger, "War Hungry");
		     
		     // Check for toggle change
		     if( ((Empire)go.GetComponent(typeof(Empire))).warHungry != gvWarHunger) {
			     	// War hunger goes through a message rather than a direct field write, so the
			     	// empire can react to the change.
			     	go.SendMessage("WarHunger",gvWarHunger,SendMessageOptions.DontRequireReceiver);
		     }
		     
		     
		    
		     // GUI Bar for frigates -> ships[0];
			 // Get Index for Template Ship
			int i;
			// Finds the frigate slot that matches the empire's current template; if none matches,
			// the index from the last frame is kept.
			for( i = 0; i < frigates.Length; i++) {
				if( frigates[i] == ((Empire)go.GetComponent(typeof(Empire))).ships[0] ) {
					frigateInt = i;
				}
			}
			
		     // Set GUI Regular Frigate Index via slider;
		     frigateInt = (int)GUI.HorizontalSlider( new Rect( (column+1)*px, lastY*py+3, bw, bh ), frigateInt, 0, frigates.Length-1);
			 
			 // Apply Error Prevention
			// Set when Loaded Index is Filled
			if( frigateInt != loadedFInt && fIntSet) {
				frigateInt = loadedFInt;
				fIntSet = false;
			}
			
			// GUI Label Selected Index
			GUI.Box(new Rect( column*px, lastY*py, bw, bh), "Frigate Class: " + frigates[frigateInt].name);
			
			column += 2;
		     // Empire Template Now Uses Assigned Index
		     ((Empire)go.GetComponent(typeof(Empire))).ships[0] = frigates[frigateInt];
		     
		      // Advanced Targeting Toggle
		     
		     bool gvTarget = ((Empire)go.GetComponent(typeof(Empire))).advancedTargeting;
		     column = 1;
		     lastY++;
		     
		     // Toggle Advanced Targeting
		     gvTarget = GUI.Toggle(new Rect(15, lastY*py, bw, bh), gvTarget, "Advanced Targeting");
		     
		     // Check for Toggle Change
		     if( ((Empire)go.GetComponent(typeof(Empire))).advancedTargeting != gvTarget)
			     	((Empire)go.GetComponent(typeof(Empire))).advancedTargeting = gvTarget;
		     

			// Empire Save Settings
			lastY++;
		     if( GUI.Button(new Rect( column*px, lastY*py, bw, bh), "Save Settings")) {
				 // Only the frigate index, targeting and war hunger are saved, all under keys
				 // built from the empire's name.
				 Save(empireInt);
			 }
			 
			 // Load Empire Settings
			 
			 column++;
			 if( GUI.Button(new Rect( column*px, lastY*py, bw, bh), "Load Settings")) {
			 	Load(empireInt);
			 }
		GUI.EndGroup();
	}
	
	// SAVE & LOAD FUNCTIONS!
	
	public void Save( int eInt) {
		// Advanced Targeting
		if(((Empire)empires[eInt].GetComponent(typeof(Empire))).advancedTargeting == false) {
					PlayerPrefs.SetInt( empires[eInt].name + "AT", 0);
			}
			else
			{
				PlayerPrefs.SetInt( empires[eInt].name + "AT" , 1 );
			}
			
			// War Hungry
			if( ((Empire)empires[eInt].GetComponent(typeof(Empire))).warHungry == false) { 
				PlayerPrefs.SetInt( empires[eInt].name + "WH", 0);
				} else { 
					PlayerPrefs.SetInt( empires[eInt].name + "WH", 1); 
				} 
			
			// Template Frigate
			PlayerPrefs.SetInt(empires[eInt].name + "FI", frigateInt);			// Save Frigate Default Index
	}
	
	public void Load( int eInt) {
		
		// Advanced Targeting
		if (PlayerPrefs.GetInt(empires[eInt].name + "AT", 0) == 0) {
				((Empire)empires[eInt].GetComponent(typeof(Empire))).advancedTargeting = false;
			}
			else
			{
				((Empire)empires[eInt].GetComponent(typeof(Empire))).advancedTargeting = true;
			}
			
			// War Hungry
			if(PlayerPrefs.GetInt(empires[eInt].name + "WH", 1) == 0) {
				empires[eInt].SendMessage("WarHunger",false,SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				empires[eInt].SendMessage("WarHunger",true,SendMessageOptions.DontRequireReceiver);
			}	
			
			// Template Ship
			if(PlayerPrefs.HasKey(empires[eInt].name + "FI")) {
				// The saved index is used as is; a frigates array that has shrunk since saving
				// would put it out of range.
				loadedFInt = PlayerPrefs.GetInt(empires[eInt].name + "FI", frigateInt);
				fIntSet = true;
				((Empire)empires[eInt].GetComponent(typeof(Empire))).ships[0] = frigates[loadedFInt];
			}
	}
}
