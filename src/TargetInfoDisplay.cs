/*
 * Each frame, casts a 2000-unit ray forward and builds a short text about the hit object: name,
 * distance, mass and any health or metal values. It counts the lines so OnGUI can size a box at
 * the bottom centre of the screen. After TargetDisplay(true), OnGUI also draws an editing panel on
 * the right. The panel writes edits straight back to the target's components: mass, scale, metal,
 * health, empire and turret range.
 */
using UnityEngine;

[System.Serializable]
public class TargetInfoDisplay : MonoBehaviour {

	/// <summary>
	/// On a miss this keeps the last object hit, so the panel goes on editing it.
	/// </summary>
	public GameObject target;
	private string tInfo;
	private string tTitle;
	public int yOffset = 10;
	public GUISkin newSkin;
	private int displayLevel;
	private int displayTab;
    private float lastTS = 1;
    public bool paused = false;
    /// <summary>
    /// These stay -1 until an empire lookup finds a match.
    /// </summary>
    private int empireInt = -1;
    private int empireInt2 = -1;
    private bool empireSet;
    private bool empireSet2;
    /// <summary>
    /// Update stores the line count here, and OnGUI uses it for the box height.
    /// </summary>
    private int permLines;
    public float maxScale = 15;
    /// <summary>
    /// Counts the panel's rows. The background is sized from the previous pass's count before the
    /// reset, so it lags one pass behind.
    /// </summary>
    private int offsets;
	
	// Update is called once per frame
	public void Update () {
		RaycastHit hit = new RaycastHit();
		int lines = 0;
		if(Physics.Raycast(transform.position, transform.forward,out hit, 2000)){
			float distance = Vector3.Distance(hit.point, transform.position);
			// Rounds to one decimal: 12.34 gives 123.4, then 123, then 12.3.
			float curRound = Mathf.Round(distance*10)/10;
			// A new target needs its own empire lookups.
			if (target != hit.transform.gameObject) { empireSet = false; empireSet2 = false; }
			target = hit.transform.gameObject;
			tInfo = target.name +"\n"+ "Distance: " + curRound;
			lines += 2;
			if(hit.rigidbody){
				// Mass is shown times ten, matching the edit field, which divides by ten. A mass
				// of 2.5 shows 25.
				tInfo += "\n"+ "Mass: "+ Mathf.RoundToInt((hit.rigidbody.mass)*10);
				lines++;
			}
			if(hit.transform.GetComponent("Health")){
				// RoundToInt of value*10, divided by 10f, keeps one decimal, as for the metal
				// below.
				float maxHealth = Mathf.RoundToInt(hit.transform.GetComponent<Health>().maxHealth*10)/10f;
				float curHealth = Mathf.RoundToInt(hit.transform.GetComponent<Health>().curHealth*10)/10f;
				tInfo += "\n"+ "Health: " +curHealth + "/" + maxHealth;
				lines++;
			}
			else if(hit.transform.GetComponent("MicroHealth")){
				float maxHealth = Mathf.RoundToInt(hit.transform.GetComponent<MicroHealth>().maxHealth*10)/10f;
				float curHealth = Mathf.RoundToInt(hit.transform.GetComponent<MicroHealth>().curHealth*10)/10f;
				tInfo += "\n"+ "Health: " +curHealth + "/" + maxHealth;
				lines++;
			}
            if (hit.transform.GetComponent("Res"))
            {
                tInfo += "\n" + "Metal: " + (Mathf.RoundToInt((hit.transform.GetComponent<Res>().metal) * 10) / 10f);
                lines++;
            }
		}
		else {tInfo = "No Target"; lines = 2;}
        permLines = lines;
	}
	
	public void OnGUI(){
		GUI.skin = newSkin;
        
		// The box is permLines*22.5 pixels tall with its bottom 5 pixels above the screen edge.
		// For 4 lines it is 90 tall with its top at Screen.height-95, and 200 wide, centred.
		float displayLines = 22.5f; //text size

        GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height - (permLines * displayLines + 5), 200, permLines * displayLines), tInfo);
        if (displayLevel == 1) AdvancedDisplay();
	}
	
	public void AdvancedDisplay () {
        int boxWidth = 240;
		
        // A 240x300 group, 5 pixels from the right edge and centred vertically. Rects inside are
        // relative to it.
        GUI.BeginGroup(new Rect(Screen.width -(boxWidth+5),Screen.height/2 -150,boxWidth,300));
        if (displayTab == 0)
        {
            int boxHeight = 35;
            int gap = 5;
            tTitle = "Name: " + target.name;
            GUI.Box(new Rect(0, 0, boxWidth, 30), tTitle); //title
            // The background is (35-2)*offsets+25 tall: for 3 rows, 124.
            GUI.Box(new Rect(0, 35, boxWidth, (boxHeight - 2) * offsets + 25), string.Empty); //background
            offsets = 0;
            //mass
            if (target.rigidbody)
            {
                GUI.Box(new Rect(10, 45 + (boxHeight) * offsets, 80, boxHeight - gap), "Mass: ");
                string mass = (10 * target.rigidbody.mass).ToString();
                // The field is rebuilt from the mass every pass, so text that does not parse is
                // dropped, and only a parsed value is stored. Typing 40 sets a mass of 4.
                mass = GUI.TextArea(new Rect(100, 40 + boxHeight * offsets + 1.5f * gap, 90, boxHeight - 2 * gap), mass, 15);
                float newMass = 1f;
                if (float.TryParse(mass, out newMass))
                    target.rigidbody.mass = newMass / 10f;
                offsets++;
            }
            //scale
            if (target.transform)
            {
				float sliderScale = 1;
				float tempScale = target.transform.localScale.x;
				string strScale = (Mathf.Round(tempScale*10)/10).ToString();
				GUI.Box(new Rect(10, 45 +(boxHeight) * offsets, 110+strScale.Length*2, boxHeight - gap), "Scale: " + strScale);
                // The slider runs from 0.01 to maxScale and sets a uniform scale taken from x. The
                // label widens by 2 pixels per character of the shown value.
                tempScale = GUI.HorizontalSlider(new Rect(130f+strScale.Length*2, 40 + boxHeight * offsets + 2 * gap, boxWidth - (140f+strScale.Length*2), boxHeight - 2 * gap), tempScale, .01f, maxScale);
				sliderScale = tempScale;
				target.transform.localScale = new Vector3(1,1,1) * sliderScale;
                // Keeps a Consume component's newScale in step with the new scale.
                if(target.GetComponent("Consume")) target.GetComponent<Consume>().newScale = new Vector3(1, 1, 1) * sliderScale;
                offsets++;
            }
            //resource 
            if (target.GetComponent("Res"))
            {
                GUI.Box(new Rect(10, 45 + (boxHeight) * offsets, 80, boxHeight - gap), "Metal: ");
                string strResValue = target.GetComponent<Res>().metal.ToString();
                strResValue = GUI.TextArea(new Rect(100, 40 + boxHeight * offsets + 1.5f * gap, 60, boxHeight - 2 * gap), strResValue, 5);
                float resValue= 1f;
                if (float.TryParse(strResValue, out resValue))
                {
                    // The negated test also catches NaN, since NaN compares false, and turns it
                    // into 0.
                    if (!(resValue >= 0)) resValue = 0;
                    target.GetComponent<Res>().metal = resValue;
                }
                offsets++;
            }
            //health display
            if (target.GetComponent("Health"))
            {
                float curHealth = Mathf.Round(10f*target.GetComponent<Health>().curHealth)/10f;
                string strHealth = curHealth.ToString();
                
                GUI.Box(new Rect(10, 45 + (boxHeight) * offsets, 110 + strHealth.Length *2, boxHeight - gap), "Health: " + strHealth);
                // Health can be dragged from 0 up to the current maximum.
                curHealth = GUI.HorizontalSlider(new Rect(130f + strHealth.Length * 2, 40 + boxHeight * offsets + 2 * gap, boxWidth - ( 140f + strHealth.Length * 2), boxHeight - 2 * gap), curHealth, 0, target.GetComponent<Health>().maxHealth);
                target.GetComponent<Health>().curHealth = curHealth;
                offsets++;

                GUI.Box(new Rect(10, 45 + (boxHeight) * offsets, 110, boxHeight - gap), "Max Health: ");
                string strmaxHealth = (Mathf.Round(10f * target.GetComponent<Health>().maxHealth)/10f).ToString();
                strmaxHealth = GUI.TextArea(new Rect(120, 40 + boxHeight * offsets + 1.5f * gap, 60, boxHeight - 2 * gap), strmaxHealth, 10);
                float maxHealth = 1f;
                if (float.TryParse(strmaxHealth, out maxHealth))
                {
                    // A maximum of zero, below zero or NaN becomes 0.1 for Health. The MicroHealth
                    // branch below allows 0.
                    if (!(maxHealth > 0)) maxHealth = .1f;
                    target.GetComponent<Health>().maxHealth = maxHealth;
                }
                offsets++;
            }
            else if (target.GetComponent("MicroHealth"))
            {
                float curHealth = Mathf.Round(10f * target.GetComponent<MicroHealth>().curHealth) / 10f;
                string strHealth = curHealth.ToString();

                GUI.Box(new Rect(10, 45 + (boxHeight) * offsets, 110 + strHealth.Length * 2, boxHeight - gap), "Health: " + strHealth);
                curHealth = GUI.HorizontalSlider(new Rect(130f + strHealth.Length * 2, 40 + boxHeight * offsets + 2 * gap, boxWidth - (140f + strHealth.Length * 2), boxHeight - 2 * gap), curHealth, 0, target.GetComponent<MicroHealth>().maxHealth);
                target.GetComponent<MicroHealth>().curHealth = curHealth;
                offsets++;

                GUI.Box(new Rect(10, 45 + (boxHeight) * offsets, 110, boxHeight - gap), "Max Health: ");
                string strmaxHealth = (Mathf.Round(10f * target.GetComponent<MicroHealth>().maxHealth) / 10f).ToString();
                strmaxHealth = GUI.TextArea(new Rect(120, 40 + boxHeight * offsets + 1.5f * gap, 60, boxHeight - 2 * gap), strmaxHealth, 10);
                float maxHealth = 1f;
                if (float.TryParse(strmaxHealth, out maxHealth))
                {
                    if (!(maxHealth >= 0)) maxHealth = 0;
                    target.GetComponent<MicroHealth>().maxHealth = maxHealth;
                }
                offsets++;
            }

            //planet
            if (target.GetComponent("Planet"))
            {
                Transform curEmpire = target.GetComponent<Planet>().empire;
                GameObject[] empires = GameObject.FindGameObjectsWithTag("Empire");
                // The index is looked up once per opening of the panel and per target;
                // TargetDisplay(false) and a new target clear empireSet.
                if (!empireSet)
                {
                    for (int i = 0; i < empires.Length; i++)
                        if (empires[i].transform == curEmpire)
                        {
                            empireInt = i;
                            empireSet = true;
                        }
                }
                
                // The label is 9 pixels per character, centred: an 8-letter name is 72 wide at x
                // 84.
                GUI.Box(new Rect((boxWidth-empires[empireInt].name.Length*9)/2, 45 + boxHeight*offsets, empires[empireInt].name.Length*9, boxHeight-gap), empires[empireInt].name);
                offsets++;

                int tempEmpInt = empireInt;
                // The float slider is cast to int, which truncates, so the last empire is chosen
                // only at the slider's end. The SetEmpire message is sent only when the index
                // changes.
                empireInt = (int)GUI.HorizontalSlider(new Rect(10, 40+boxHeight*offsets+1.5f*gap, boxWidth - 20, boxHeight-2*gap), empireInt, 0, empires.Length-1);
                if (tempEmpInt != empireInt) target.SendMessage("SetEmpire",empires[empireInt].transform);
                offsets++;
            }

            //robot
            if (target.GetComponent("Turret"))
            {
                Transform curEmpire = target.GetComponent<Turret>().empire;
                GameObject[] empires = GameObject.FindGameObjectsWithTag("Empire");
                // Looked up like the planet's index, with its own flag, so an object with both
                // Planet and Turret finds both.
                if (!empireSet2)
                {
                    for (int i = 0; i < empires.Length; i++)
                        if (empires[i].transform == curEmpire)
                        {
                            empireInt2 = i;
                            empireSet2 = true;
                        }
                }

                GUI.Box(new Rect((boxWidth-empires[empireInt2].name.Length*9)/2, 45 + boxHeight*offsets, empires[empireInt2].name.Length*9, boxHeight-gap), empires[empireInt2].name);
                offsets++;


                empireInt2 = (int)GUI.HorizontalSlider(new Rect(10, 40+boxHeight*offsets+1.5f*gap, boxWidth-20, boxHeight-2*gap), empireInt2, 0,empires.Length-1);
                // Unlike the planet, the turret's empire field is written on every pass.
                target.GetComponent<Turret>().empire = empires[empireInt2].transform;
                offsets++;

                //range
                GUI.Box(new Rect(10,45+boxHeight*offsets,80,boxHeight-gap),"Range: ");
                string strRange = target.GetComponent<Turret>().attackDist.ToString();
                // The range field accepts at most 4 characters.
                strRange = GUI.TextArea(new Rect(100, 40 + boxHeight * offsets + 1.5f*gap, 60, boxHeight - 2*gap), strRange, 4);
                float newRange = 1f;
                if (float.TryParse(strRange, out newRange))
                    target.GetComponent<Turret>().attackDist = newRange;
                offsets++;
           
            }
        GUI.EndGroup();

        }
	}
	
	/// <summary>
	/// Closing the panel clears both empire flags, so reopening looks the indices up again.
	/// </summary>
	public void TargetDisplay(bool display) {
        if (display == true)
            displayLevel = 1;
        else
        {
            displayLevel = 0;
            empireSet = false;
            empireSet2 = false;
        }
	}
}
