/*
 * Runs an immediate-mode pause menu on an object with a Camera. OnGUI draws one panel chosen by
 * menuLevel and, inside the spawn menu, by spawnType, and its buttons move between panels by
 * reassigning those two fields. Pause and Unpause open a panel or close the menu, and the
 * TimeLord, MainPause and Spawn bool wrappers call them; closing writes the options to PlayerPrefs
 * through SavePrefs. Start caches engine settings and screen resolutions before Load reads saved
 * options back and applies them to quality, physics, camera distance and fullscreen. Most spawn
 * buttons either clone prefabs in front of the object or, in the Multiplayer scene, pass position,
 * rotation and prefab to the main camera by message.
 */
using UnityEngine;

[System.Serializable]
public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Set by Pause and cleared by Unpause. Start resets the cursor and panel only when this is
    /// false, so an object that begins paused keeps the menuLevel and spawnType it was given.
    /// </summary>
    public bool paused;

    /// <summary>
    /// Layout sizes in GUI pixels. Panels are centred with menuWidth and widgets with buttonWidth.
    /// Rows start at firstButtonHeight and each later row sits buttonOffset lower, so with the
    /// defaults row n is at y = 75 + 50n, which puts row 6 at 375.
    /// </summary>
    public float menuWidth = 100;
    public float menuHeight = 100;
    public float buttonWidth = 125;
    public float buttonHeight = 20;
    public float buttonOffset = 50;
    public float toggleWidth = 125;
    public float toggleHeight = 20;
    public float firstButtonHeight = 75;

    /// <summary>
    /// Mouse sensitivity. The mouse slider keeps it in 1 to 20, and Load defaults it to 1 when
    /// nothing is stored.
    /// </summary>
    private float sensitivity;
    private float smoothing = 1f;
    public bool xInvert;
    public bool yInvert;

    /// <summary>
    /// Prefabs the spawn panels clone or pass by message. planet needs at least five entries and
    /// star at least four, because the planet and star panels read those indexes for their button
    /// labels on every pass.
    /// </summary>
    public GameObject blackHole;
    public GameObject[] planet;
    public GameObject[] star;
    public GameObject asteroidField;
    public GameObject nebula;
    public GameObject comet;
    public GameObject turret;
    public GameObject shipyard;
    /// <summary>
    /// Amount broadcast as Experience to the main camera and its children with each spawn.
    /// </summary>
    public int spawnExp = 10;

    /// <summary>
    /// Textures for the on-screen reticle. reticleNum indexes this array, and the mouse panel's
    /// slider keeps it in 0 to Length - 1.
    /// </summary>
    public Texture[] reticles;
    public int reticleNum = 0;

    /// <summary>
    /// Volumes from 0 to 1. This class shows, loads and saves them, but nothing in it applies them
    /// to audio.
    /// </summary>
    public float eVol = 1;
    public float mVol = 1;
    /// <summary>
    /// Mirrors of engine settings. Start and the graphics panel read them from QualitySettings and
    /// Physics, the panel's sliders change them and write them back, and SavePrefs and Load persist
    /// them. After the graphics panel runs, aaLevel holds a sample count.
    /// </summary>
    public int qualityLevel;
    public int pixelLights= 1;
    public int physIt = 5;
    public int aaLevel;
    /// <summary>
    /// Render distance in world units, applied by CamSet as the far clip plane. The slider keeps it
    /// in 1000 to 15000, and Load defaults it to 5000.
    /// </summary>
    public int rDist = 2750;

    /// <summary>
    /// Time of the last cooldown-checked spawn. Starting at negative infinity makes Time.time &gt;=
    /// lastSpawn + 0.05 true for the first click.
    /// </summary>
    private float lastSpawn = Mathf.NegativeInfinity;
    /// <summary>
    /// Load passes these to SetResolution when the saved prefs ask for windowed mode while the
    /// screen is fullscreen.
    /// </summary>
    private int initWidth = 800;
    private int initHeight = 600; //Defining the main window size for resizing purposes
    /// <summary>
    /// Cached in Start. Every switch to fullscreen uses its last entry, so Start must fill it
    /// before Load runs.
    /// </summary>
    private Resolution[] resolutions;
    private bool fScreen = false; //Determines if in fullscreen or not.

    /// <summary>
    /// Copy of QualitySettings.names. The graphics panel indexes it with qualityLevel and uses its
    /// length as the slider's top.
    /// </summary>
    public string[] qlNames;

    /// <summary>
    /// Edited in tenths by the time panel. minTS and maxTS are scaled by 10 there, so the default
    /// range gives slider values of -25 to 80.
    /// </summary>
    public float timeScale = 1.0f;
    public float minTS = -2.5f;
    public float maxTS = 8f;

    /// <summary>
    /// Copied onto gameObject.name every frame by Update. Load replaces it with the stored name, or
    /// with God when none is stored.
    /// </summary>
    public string gName = "God";

    public GUISkin newSkin;
    /// <summary>
    /// menuLevel picks the panel, and spawnType picks the sub-panel only while menuLevel is Spawn.
    /// Neither Pause nor Unpause resets spawnType, so reopening the spawn menu shows the last
    /// sub-panel chosen.
    /// </summary>
    public MenuLevel menuLevel;
    public SpawnType spawnType;

    /// <summary>
    /// Hides and locks the cursor when starting unpaused, then snapshots quality, pixel lights,
    /// physics iterations, resolutions and quality names before Load. physIt must be read first
    /// because Load falls back to it when no value is stored, and resolutions must be filled
    /// because Load may switch to fullscreen.
    /// </summary>
    public void Start()
    {
        if (!paused)
        {
            Screen.showCursor = false;
            Screen.lockCursor = true;

            menuLevel = MenuLevel.None;
            spawnType = SpawnType.Main;
        }

        qualityLevel = QualitySettings.GetQualityLevel();
        pixelLights = QualitySettings.pixelLightCount;
        physIt = Physics.solverIterationCount;
        resolutions = Screen.resolutions;
        qlNames = QualitySettings.names;

        Load();

    } // IF YOU CHANGE ANYTHING IN THE OPTIONS MENU! PUT IT IN THE PREFS AND SCENE LOAD!!
	
    /// <summary>
    /// Copies gName onto the GameObject name every frame, so an edit in the rename panel shows at
    /// once. It also toggles fullscreen on the Fullscreen input button.
    /// </summary>
    public void Update()
    {
        gameObject.name = gName;
        
        // Entering fullscreen also sets the last cached resolution and fScreen, keeping the
        // graphics toggle and SavePrefs in step with the key. The two conditions differ only in
        // Screen.fullScreen, so one press takes exactly one branch.
        if (Input.GetButtonDown("Fullscreen") && !Screen.fullScreen)
        {
            Screen.fullScreen = true;
            fScreen = true;
            Screen.SetResolution(resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, true);
        }
        else if (Input.GetButtonDown("Fullscreen") && Screen.fullScreen == true)
        {
            Screen.fullScreen = false;
            fScreen = false;
        }

        
	}

    #region Menu Switching Code (Because Java is sucky!)

    /// <summary>
    /// Opens the given panel. Nothing here touches Time.timeScale or the cursor.
    /// </summary>
    public void Pause(MenuLevel ml)
    {
        paused = true;
        menuLevel = ml;
    }

    /// <summary>
    /// Closes every panel and saves the options, so menu changes persist once the menu is dismissed
    /// through this method.
    /// </summary>
    public void Unpause()
    {
        paused = false;
        menuLevel = MenuLevel.None;

        SavePrefs();
    }

    #endregion

    /// <summary>
    /// Draws one panel per call. Unity may call this several times per frame, and GUI.Button
    /// returns true only on the call that handles the click, so a new menuLevel takes effect on the
    /// next call. Every panel puts a title box at y 55 and a background box at y 90, and centres
    /// widgets at Screen.width / 2 - width * 0.5. At 800 pixels wide with buttonWidth 125, that
    /// gives x = 337.5.
    /// </summary>
    public void OnGUI()
    {

        GUI.skin = newSkin;

        if (menuLevel == MenuLevel.MainPause)
        {
            // Main pause panel: seven buttons in rows 0 to 6, with a background box menuHeight +
            // 25 tall.
            GUI.Box(new Rect(Screen.width/2 - menuWidth * 0.5f, 55, menuWidth, 30), "Game Is Paused");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight + 25), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Resume Game"))
            {
                // Resume goes through the MenuManager on the same object rather than through this
                // class's Unpause.
                GetComponent<MenuManager>().Unpause();
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset, buttonWidth, buttonHeight), "Exit To Menu"))
            {
                // In the Multiplayer scene, the room is left by messaging the object named
                // MPController before the menu scene loads.
                if(Application.loadedLevelName == "Multiplayer")
                    GameObject.Find("MPController").SendMessage("LeaveRoom");

                Application.LoadLevel("Menu");

                // Time.timeScale is global and survives a scene change, so it is set back to 1 for
                // the next scene.
                Time.timeScale = 1.0f;
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), "Spawn Menu")) menuLevel = MenuLevel.Spawn;
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 3, buttonWidth, buttonHeight), "Game Options")) menuLevel = MenuLevel.Options;
            // Save is broadcast with the default options, unlike the SpawnUse messages, so Unity
            // logs an error if nothing under the tagged object handles it.
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 4, buttonWidth, buttonHeight), "Save")) GameObject.FindGameObjectWithTag("KongStats").BroadcastMessage("Save");
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 5, buttonWidth, buttonHeight), "Load"))
            {
                // Loads the scene named Loaded Level and, as with exit, resets the global time
                // scale.
                Application.LoadLevel("Loaded Level");

                Time.timeScale = 1.0f;
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 6, buttonWidth, buttonHeight), "Rename Deity")) menuLevel = MenuLevel.Rename;
        }
        else if (menuLevel == MenuLevel.Options)
        {
            // The options panel only navigates: each button switches menuLevel to a sub-panel or
            // back to the pause panel.
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 55, menuWidth, 30), "Options");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight - buttonOffset * 1.25f), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Back to Pause Menu")) menuLevel = MenuLevel.MainPause;
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset, buttonWidth, buttonHeight), "Graphics Options")) menuLevel = MenuLevel.Graphic;
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), "Audio Options")) menuLevel = MenuLevel.Audio;
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 3, buttonWidth, buttonHeight), "Mouse Options")) menuLevel = MenuLevel.Mouse;
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 4, buttonWidth, buttonHeight), "Time Controls")) menuLevel = MenuLevel.TimeLord;
        }
        else if (menuLevel == MenuLevel.Graphic)
        {
            // The graphics panel's background stretches menuHeight + 5.5 rows to hold eleven rows
            // of labels and sliders.
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 55, menuWidth, 30), "Graphics Options");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight + buttonOffset * 5.5f), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Back to Options")) menuLevel = MenuLevel.Options;

            // Pixel lights and antialiasing are re-read from the engine on every pass, so the
            // sliders start from live values. qualityLevel is not re-read and keeps the field's
            // value.
            pixelLights = QualitySettings.pixelLightCount;
            aaLevel = QualitySettings.antiAliasing;

            // The label is drawn before the slider, so it shows the level from the previous pass.
            // The (int) cast truncates, so a slider value of 4.9 still reads as level 4, and the
            // top index is reached only at the right end.
            GUI.Box(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset, buttonWidth, buttonHeight + 2), "Graphics: " + qlNames[qualityLevel]);

            qualityLevel = (int)GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), qualityLevel, 0, qlNames.Length - 1);

            
                GUI.Box(new Rect(Screen.width / 2 - buttonWidth *0.5f, firstButtonHeight + buttonOffset * 3, buttonWidth, buttonHeight + 2), "Pixel Lights: " + pixelLights);
            // Pixel lights run from 0 to 10. Because the field was refreshed from the engine
            // above, the slider edits the engine's current value.
            pixelLights = (int)GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 4, buttonWidth, buttonHeight), pixelLights, 0, 10);
            
            // The engine stores antialiasing as a sample count (0, 2, 4 or 8). Halving it here, with
            // 8 as step 3, lets the slider run in steps of 0 to 3, and the step is mapped back after
            // the slider. For example, 4x becomes step 2, and step 3 becomes 8x.
            aaLevel = aaLevel == 8 ? 3 : aaLevel / 2;
            aaLevel = (int)GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 6, buttonWidth, buttonHeight), aaLevel, 0, 3);
            aaLevel = aaLevel == 3 ? 8 : aaLevel * 2;
            // Unlike the other labels here, this one is drawn after its slider, so it shows the
            // sample count just chosen, for example 8x right after dragging to step 3.
            GUI.Box(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 5, buttonWidth, buttonHeight + 2), "Antialiasing: " + aaLevel + "x");
            
            GUI.Box(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 7, buttonWidth, buttonHeight + 2), "Physics Detail: " + physIt);
            // Solver iterations run from 2 to 8, and the value reaches Physics further down on the
            // same pass.
            physIt = (int)GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 8, buttonWidth, buttonHeight), physIt, 2, 8);
            
            GUI.Box(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 9, buttonWidth, buttonHeight + 2), "Render Distance: " + rDist);
            rDist = (int)GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 10, buttonWidth, buttonHeight), rDist, 1000, 15000);

            // SetQualityLevel replaces the engine's pixel light and antialiasing values with the
            // new level's own. Both fields are therefore re-read, which discards this pass's
            // slider edits for those two. The new index is then sent as UpdateQuality to the
            // components on this GameObject.
            if (QualitySettings.GetQualityLevel() != qualityLevel)
            {
                QualitySettings.SetQualityLevel(qualityLevel, true);

                pixelLights = QualitySettings.pixelLightCount;
                aaLevel = QualitySettings.antiAliasing;

                transform.SendMessage("UpdateQuality", qualityLevel);
            }

            // These writes run on every pass, not only on change, so the engine matches the fields
            // while this panel is open. CamSet itself acts only when rDist differs from the far
            // clip plane.
            QualitySettings.pixelLightCount = pixelLights;
            QualitySettings.antiAliasing = aaLevel;
            Physics.solverIterationCount = physIt;
            CamSet();


            // The toggle edits fScreen, and any mismatch with the current mode is applied at once.
            // Entering fullscreen also selects the last cached resolution, while leaving it keeps
            // the current size, unlike Load, which restores initWidth by initHeight.
            fScreen = GUI.Toggle(new Rect(Screen.width / 2 - buttonWidth*0.225f, firstButtonHeight + buttonOffset * 10.65f, buttonWidth * 0.5f, buttonHeight * 0.8f), fScreen, "Fullscreen");
            if (fScreen != Screen.fullScreen)
            {
                if (fScreen == true)
                {
                    Screen.fullScreen = true;
                    Screen.SetResolution(resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, true);
                }
                else
                    Screen.fullScreen = false;
            }

        }
        else if (menuLevel == MenuLevel.Audio)
        {
            // Audio panel: both sliders return floats in 0 to 1, and the labels show Mathf.Round(x
            // * 100), so 0.75 reads as 75.
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 55, menuWidth, 30), "Audio Options");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight - (buttonOffset * 1.75f)), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Back to Options")) menuLevel = MenuLevel.Options;
            GUI.Box(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset, buttonWidth, buttonHeight + 2), "Effects Volume :" + Mathf.Round(eVol * 100));
            eVol = GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), eVol, 0.0f, 1.0f);
            GUI.Box(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 3, buttonWidth, buttonHeight + 2), "Music Volume :" + Mathf.Round(mVol * 100));
            mVol = GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 4, buttonWidth, buttonHeight), mVol, 0.0f, 1.0f);
           
        }
        else if (menuLevel == MenuLevel.Mouse)
        {
            // Mouse panel: sensitivity, the two invert toggles and the reticle choice, each edited
            // directly in its field.
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 55, menuWidth, 30), "Mouse Options");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight + buttonOffset * 0.25f), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Back to Options")) menuLevel = MenuLevel.Options;

            // The label rounds sensitivity, so 7.4 shows as 7, while the field keeps the fraction
            // for saving.
            GUI.Box(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset, buttonWidth, buttonHeight + 2), "Sensitivity :" + Mathf.Round(sensitivity));
            sensitivity = GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), sensitivity, 1, 20);
            // The two invert toggles share row 3: X starts half a button left of centre, and Y
            // starts at the centre.
            xInvert = GUI.Toggle(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 3, buttonWidth * 0.5f, buttonHeight * 0.8f), xInvert, "Invert X");
            yInvert = GUI.Toggle(new Rect(Screen.width / 2, firstButtonHeight + buttonOffset * 3, buttonWidth * 0.5f, buttonHeight * 0.8f), yInvert, "Invert Y");

            GUI.Box(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 4, buttonWidth, buttonHeight + 2), "Reticle : " + reticleNum);
            // The slider sits slightly right of the label and more than two rows lower. Truncating
            // to int means the last reticle is chosen only at the slider's right end.
            reticleNum = (int)GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.4f, firstButtonHeight + buttonOffset * 6.25f, buttonWidth, buttonHeight), reticleNum, 0, reticles.Length - 1);

            // The Reticle-tagged object's texture is reassigned on every pass, so the choice shows
            // live while this panel is open. This needs an object with that tag and a GUITexture
            // present.
            GameObject reticle = GameObject.FindGameObjectWithTag("Reticle");
            reticle.guiTexture.texture = reticles[reticleNum];
        }
        else if (menuLevel == MenuLevel.Spawn && spawnType == SpawnType.Main)
        {
            // Top spawn panel. Planet Selection and Star Selection change only spawnType, so the
            // panel swaps while menuLevel stays Spawn.
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 55, menuWidth, 30), "Spawn Menu");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight + buttonHeight * 3.25f + 5), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Back to Pause Menu")) menuLevel = MenuLevel.MainPause;
            // GUI.Button is evaluated before the time check, so the button is still drawn during
            // the cooldown and a click then is ignored. A click at Time.time 12.00 blocks further
            // cooldown-checked spawns until 12.05.
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset, buttonWidth, buttonHeight), "Spawn Black Hole") && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawned;

                if (Application.loadedLevelName != "Multiplayer")
                {
                    // Instantiate names the copy after the prefab with a Clone suffix, so the name
                    // is set back to the prefab's.
                    spawned = (GameObject)GameObject.Instantiate(blackHole, transform.position, transform.rotation);
                    spawned.name = blackHole.name;
                }
                else
                {
                    // SendMessage runs its handlers immediately, so the position and rotation
                    // messages are handled before SpawnObject is sent. Here the position is one
                    // unit ahead, while the single-player copy appears at this object's own
                    // position.
                    Camera.main.SendMessage("SetPos", transform.position + transform.forward);
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", blackHole);
                }

                // Experience goes to the main camera and all its children, and Notify goes to the
                // camera object alone. SpawnUse uses DontRequireReceiver, so a missing handler is
                // not an error.
                Camera.main.BroadcastMessage("Experience", spawnExp);
    
                Camera.main.SendMessage("Notify", "A Black Hole Was Spawned.");
                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);

                // Only the cooldown-checked buttons set lastSpawn, so they share one 0.05-second
                // window across all spawn panels.
                lastSpawn = Time.time;
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), "Planet Selection")) spawnType = SpawnType.Planet;
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 3, buttonWidth, buttonHeight), "Star Selection")) spawnType = SpawnType.Star;
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 4, buttonWidth, buttonHeight), "Spawn Asteroid Field"))
            {
                // Unlike the buttons around it, this one has no cooldown check, leaves lastSpawn
                // unchanged, sends no Notify and instantiates locally in every scene, including
                // Multiplayer.
                GameObject spawned = (GameObject)GameObject.Instantiate(asteroidField, transform.position, transform.rotation);
                spawned.name = asteroidField.name;

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                Camera.main.BroadcastMessage("Experience", spawnExp);
                
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 5, buttonWidth, buttonHeight), "Spawn Comet") && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawned;

                if (Application.loadedLevelName != "Multiplayer")
                {
                    // transform.forward has length 1, so the multiplier is the distance in world
                    // units: the comet appears 2 units ahead in both modes.
                    spawned = (GameObject)GameObject.Instantiate(comet, transform.position + transform.forward * 2, transform.rotation);
                    spawned.name = comet.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + transform.forward * 2);
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", comet);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                Camera.main.BroadcastMessage("Experience", spawnExp);
                lastSpawn = Time.time;
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 6, buttonWidth, buttonHeight), "Turret (Buggy)") && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawned;

                if (Application.loadedLevelName != "Multiplayer")
                {
                    // The turret and shipyard are both placed 10 units ahead, by the same
                    // local-or-message split as the comet.
                    spawned = (GameObject)GameObject.Instantiate(turret, transform.position + transform.forward * 10, transform.rotation);
                    spawned.name = turret.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + transform.forward * 10);
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", turret);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                Camera.main.BroadcastMessage("Experience", spawnExp);
                lastSpawn = Time.time;
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 7, buttonWidth, buttonHeight), "Spawn Shipyard") && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawned;

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(shipyard, transform.position + transform.forward * 10, transform.rotation);
                    spawned.name = shipyard.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + transform.forward * 10);
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", shipyard);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                Camera.main.BroadcastMessage("Experience", spawnExp);
                lastSpawn = Time.time;
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 8, buttonWidth, buttonHeight), "Spawn Nebula"))
            {
                // Like the asteroid field, the nebula spawns locally at this object's own
                // position, with no cooldown and no Notify.
                GameObject spawned = (GameObject)GameObject.Instantiate(nebula, transform.position, transform.rotation);
                spawned.name = nebula.name;
                Camera.main.BroadcastMessage("Experience", spawnExp);
                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (menuLevel == MenuLevel.Spawn && spawnType == SpawnType.Star)
        {
            // Star sub-panel: four buttons, one per star entry, each labelled with the prefab's
            // name and spawned at its own distance ahead: 90, 450, 425 and 50 units.
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 55, menuWidth, 30), "Star Spawn Menu");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight - buttonOffset), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Back to Spawn Menu")) spawnType = SpawnType.Main;

            GameObject spawned = null;
            // Same pattern as the main panel: the button is drawn first, and the click counts only
            // if 0.05 seconds have passed since the last checked spawn.
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 1, buttonWidth, buttonHeight), "Spawn " + star[0].name) && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawnMe = star[0];

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(spawnMe, transform.position + (transform.forward * 90), transform.rotation);
                    spawned.name = spawnMe.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + (transform.forward * 90));
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", spawnMe);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                lastSpawn = Time.time;

                Camera.main.BroadcastMessage("Experience", spawnExp);
                // The notice uses the prefab's name, so a prefab named Sun gives Sun Was Spawned.
                Camera.main.SendMessage("Notify", spawnMe.name + " Was Spawned.");
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), "Spawn " + star[1].name) && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawnMe = star[1];

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(spawnMe, transform.position + (transform.forward * 450), transform.rotation);
                    spawned.name = spawnMe.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + (transform.forward * 450));
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", spawnMe);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                lastSpawn = Time.time;

                Camera.main.BroadcastMessage("Experience", spawnExp);
                Camera.main.SendMessage("Notify", spawnMe.name + " Was Spawned.");
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 3, buttonWidth, buttonHeight), "Spawn " + star[2].name) && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawnMe = star[2];

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(spawnMe, transform.position + (transform.forward * 425), transform.rotation);
                    spawned.name = spawnMe.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + (transform.forward * 425));
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", spawnMe);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                lastSpawn = Time.time;

                Camera.main.BroadcastMessage("Experience", spawnExp);
                Camera.main.SendMessage("Notify", spawnMe.name + " Was Spawned.");
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 4, buttonWidth, buttonHeight), "Spawn " + star[3].name) && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawnMe = star[3];

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(spawnMe, transform.position + (transform.forward * 50), transform.rotation);
                    spawned.name = spawnMe.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + (transform.forward * 50));
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", spawnMe);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                lastSpawn = Time.time;

                Camera.main.BroadcastMessage("Experience", spawnExp);
                Camera.main.SendMessage("Notify", spawnMe.name + " Was Spawned.");
            }

        }
        else if (menuLevel == MenuLevel.Spawn && spawnType == SpawnType.Planet)
        {
            // Planet sub-panel: five buttons for planet[0] to planet[4], spawned 20, 20, 30, 20
            // and 40 units ahead, with notices prefixed by Planet.
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 55, menuWidth, 30), "Planet Spawn Menu");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Back to Spawn Menu")) spawnType = SpawnType.Main;

            GameObject spawned = null;
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset, buttonWidth, buttonHeight), "Spawn " + planet[0].name) && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawnMe = planet[0];

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(spawnMe, transform.position + (transform.forward * 20), transform.rotation);
                    spawned.name = spawnMe.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + (transform.forward * 20));
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", spawnMe);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                lastSpawn = Time.time;

                Camera.main.BroadcastMessage("Experience", spawnExp);
                Camera.main.SendMessage("Notify", "Planet " + spawnMe.name + " Was Spawned.");
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), "Spawn " + planet[1].name) && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawnMe = planet[1];

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(spawnMe, transform.position + (transform.forward * 20), transform.rotation);
                    spawned.name = spawnMe.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + (transform.forward * 20));
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", spawnMe);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                lastSpawn = Time.time;

                Camera.main.BroadcastMessage("Experience", spawnExp);
                Camera.main.SendMessage("Notify", "Planet " + spawnMe.name + " Was Spawned.");
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 3, buttonWidth, buttonHeight), "Spawn " + planet[2].name) && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawnMe = planet[2];

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(spawnMe, transform.position + (transform.forward * 30), transform.rotation);
                    spawned.name = spawnMe.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + (transform.forward * 30));
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", spawnMe);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                lastSpawn = Time.time;

                Camera.main.BroadcastMessage("Experience", spawnExp);
                Camera.main.SendMessage("Notify", "Planet " + spawnMe.name + " Was Spawned.");
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 4, buttonWidth, buttonHeight), "Spawn " + planet[3].name) && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawnMe = planet[3];

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(spawnMe, transform.position + (transform.forward * 20), transform.rotation);
                    spawned.name = spawnMe.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + (transform.forward * 20));
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", spawnMe);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                lastSpawn = Time.time;

                Camera.main.BroadcastMessage("Experience", spawnExp);
                Camera.main.SendMessage("Notify", "Planet " + spawnMe.name + " Was Spawned.");
            }
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 5, buttonWidth, buttonHeight), "Spawn " + planet[4].name) && Time.time >= lastSpawn + 0.05f)
            {
                GameObject spawnMe = planet[4];

                if (Application.loadedLevelName != "Multiplayer")
                {
                    spawned = (GameObject)GameObject.Instantiate(spawnMe, transform.position + (transform.forward * 40), transform.rotation);
                    spawned.name = spawnMe.name;
                }
                else
                {
                    Camera.main.SendMessage("SetPos", transform.position + (transform.forward * 40));
                    Camera.main.SendMessage("SetRot", transform.rotation);
                    Camera.main.SendMessage("SpawnObject", spawnMe);
                }

                GameObject.FindWithTag("KongStats").BroadcastMessage("SpawnUse", SendMessageOptions.DontRequireReceiver);
                lastSpawn = Time.time;

                Camera.main.BroadcastMessage("Experience", spawnExp);
                Camera.main.SendMessage("Notify", "Planet " + spawnMe.name + " Was Spawned.");
            }
        }
        else if (menuLevel == MenuLevel.TimeLord)
        {
            // Time panel: a single slider for the scale handed to MenuManager.
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 55, menuWidth, 30), "Time Controls");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight - buttonOffset * 3.25f), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Back to Options")) menuLevel = MenuLevel.Options;
            // The label rounds to one decimal, so an internal 2.3000002 shows as 2.3.
            GUI.Box(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset, buttonWidth, buttonHeight + 2), "TimeScale: " + (Mathf.Round(timeScale * 10) / 10));
            // The scale is handled as a whole number of tenths: 1.0 becomes 10, the slider runs
            // from minTS * 10 to maxTS * 10 (-25 to 80 by default), and the result is scaled back,
            // so 23 gives about 2.3. The (int) cast truncates toward zero, so -12.6 becomes -12,
            // or -1.2.
            int intTS = Mathf.RoundToInt(timeScale * 10);
            intTS = (int)GUI.HorizontalSlider(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), intTS, minTS * 10, maxTS * 10);
            timeScale = intTS * 0.1f;
            // The chosen value goes to MenuManager's timeScale field; this panel does not set
            // Time.timeScale itself.
            GetComponent<MenuManager>().timeScale = timeScale;

        }
        else if (menuLevel == MenuLevel.Rename)
        {
            // Rename panel: a text field plus buttons that store the name or read it back.
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 55, menuWidth, 30), "Rename Your Deity");
            GUI.Box(new Rect(Screen.width / 2 - menuWidth * 0.5f, 90, menuWidth, menuHeight - buttonOffset * 2.25f), string.Empty);

            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight, buttonWidth, buttonHeight), "Back to Pause Menu")) menuLevel = MenuLevel.MainPause;

            // The text field edits gName directly, and Update copies it onto the GameObject name
            // each frame, so the rename shows while typing.
            gName = GUI.TextField(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 1, buttonWidth, buttonHeight), gName);
            // Save Name stores the name at once; Unpause also stores it through SavePrefs.
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 2, buttonWidth, buttonHeight), "Save Name")) PlayerPrefs.SetString("Name", gName);
            // Reset reads the stored name back. With no stored name, the current text is passed as
            // the default, so nothing changes.
            if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth * 0.5f, firstButtonHeight + buttonOffset * 3, buttonWidth, buttonHeight), "Reset Name")) gName = PlayerPrefs.GetString("Name", gName);
        }
    }

    /// <summary>
    /// Writes the option fields to PlayerPrefs under the keys Load reads back, storing booleans as
    /// 1 or 0.
    /// </summary>
    public void SavePrefs()
    {
        PlayerPrefs.SetFloat("MusicVolume", mVol);
        PlayerPrefs.SetFloat("EffectsVolume", eVol);
        PlayerPrefs.SetFloat("Sensitivity", sensitivity);

        if (xInvert == true)
            PlayerPrefs.SetInt("xInvert", 1);
        if (xInvert == false)
            PlayerPrefs.SetInt("xInvert", 0);

        if (yInvert == true)
            PlayerPrefs.SetInt("yInvert", 1);
        if (yInvert == false)
            PlayerPrefs.SetInt("yInvert", 0);
        
        if (fScreen == true)
            PlayerPrefs.SetInt("fullscreen", 1);
        if (fScreen == false)
            PlayerPrefs.SetInt("fullscreen", 0);

        // aaLevel is stored as the sample count the graphics panel leaves in it, and Load passes
        // it straight to QualitySettings.
        PlayerPrefs.SetInt("quality", qualityLevel);
        PlayerPrefs.SetInt("pixelLights", pixelLights);
        PlayerPrefs.SetInt("aaLevel", aaLevel);
        PlayerPrefs.SetInt("physIt", physIt);
        PlayerPrefs.SetInt("rDist", rDist);

        PlayerPrefs.SetString("Name", gName); 
    }

    /// <summary>
    /// Reads each option with a fallback and applies it to the engine. The fallbacks are:
    /// sensitivity 1, music 0.75, effects 1, quality index 1, antialiasing 0, render distance 5000
    /// and name God. Pixel lights and physics fall back to the engine values current at the call.
    /// </summary>
    public void Load()
    {
        sensitivity = PlayerPrefs.GetFloat("Sensitivity", 1);
        mVol = PlayerPrefs.GetFloat("MusicVolume", 0.75f);
        eVol = PlayerPrefs.GetFloat("EffectsVolume", 1.0f);

        // Only 0 and 1 are recognised. Any other stored value leaves the field as it was, for
        // example at its Inspector value.
        if (PlayerPrefs.GetInt("xInvert", 0) == 0)
            xInvert = false;
        else if (PlayerPrefs.GetInt("xInvert", 0) == 1)
            xInvert = true;

        if (PlayerPrefs.GetInt("yInvert", 0) == 0)
            yInvert = false;
        else if (PlayerPrefs.GetInt("yInvert", 0) == 1)
            yInvert = true;

        // Quality is set before the pixel light and antialiasing overrides because SetQualityLevel
        // replaces both with the level's own values. The pixel-light fallback is read after the
        // change, so it is the new level's count.
        qualityLevel = PlayerPrefs.GetInt("quality", 1);
        if (QualitySettings.GetQualityLevel() != qualityLevel)
            QualitySettings.SetQualityLevel(qualityLevel, true);

        pixelLights = (PlayerPrefs.GetInt("pixelLights", QualitySettings.pixelLightCount));
        QualitySettings.pixelLightCount = pixelLights;

        aaLevel = PlayerPrefs.GetInt("aaLevel", 0);
        QualitySettings.antiAliasing = aaLevel;

        // The fallback is the engine value Start copied into physIt, so a missing key keeps the
        // current iteration count.
        physIt = (PlayerPrefs.GetInt("physIt", physIt));
        Physics.solverIterationCount = physIt;

        rDist = (PlayerPrefs.GetInt("rDist", 5000));

        gName = (PlayerPrefs.GetString("Name", "God"));

        // CamSet runs after rDist is loaded and acts only when the value differs from the camera's
        // current far clip plane.
        CamSet();



        // As with the invert flags, only 0 or 1 changes fScreen. The stored value is compared with
        // the actual screen mode below.
        if (PlayerPrefs.GetInt("fullscreen", 0) == 0)
            fScreen = false;
        else if (PlayerPrefs.GetInt("fullscreen", 0) == 1)
            fScreen = true;

        if (fScreen != Screen.fullScreen) //Used to enterer fullscreen if it isnt already supposed to be
        {
            // Entering fullscreen uses the last cached resolution, which is why Start fills
            // resolutions before calling Load. Leaving fullscreen restores initWidth by
            // initHeight, 800 by 600 by default.
            if (fScreen == true)
            {
                Screen.fullScreen = true;
                Screen.SetResolution(resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, true);
            }
            else
            {
                Screen.fullScreen = false;
                Screen.SetResolution(initWidth, initHeight, false);
            }
        }
    }

    /// <summary>
    /// Maps one bool to Pause with the time panel or to Unpause: true opens the panel, and false
    /// closes the menu and saves the options.
    /// </summary>
    public void TimeLord(bool pausing)
    {
        if (pausing == true)
            Pause(MenuLevel.TimeLord);
        else
            Unpause();
    }

    /// <summary>
    /// Same mapping for the main pause panel.
    /// </summary>
    public void MainPause(bool pausing)
    {
        if (pausing == true)
            Pause(MenuLevel.MainPause);
        else
            Unpause();
    }

    /// <summary>
    /// Same mapping for the spawn menu. spawnType is left as it was, so the last spawn sub-panel
    /// reopens.
    /// </summary>
    public void Spawn(bool pausing)
    {
        if (pausing == true)
            Pause(MenuLevel.Spawn);
        else
            Unpause();
    }

    /// <summary>
    /// Sets the far clip plane to rDist and gives layer 8 a cull distance of 65 percent of rDist,
    /// never below 300. With rDist 2750, layer 8 culls at 1787.5; at the slider's 1000 minimum it
    /// culls at 650, so the 300 floor matters only for a stored value below about 462.
    /// </summary>
    public void CamSet()
    {
        if (rDist != camera.farClipPlane)
        {
            camera.farClipPlane = rDist;

            // layerCullDistances takes one value per layer, 32 in all, and a zero leaves that
            // layer at the far clip plane. Assigning this fresh array therefore resets every other
            // layer to the far plane.
            float[] dist = new float[32];
            float rwDist = rDist * 0.65f;
            if (rwDist < 300)
                rwDist = 300;
            dist[8] = rwDist;
            camera.layerCullDistances = dist;
        }

    }

    public void Main()
    {    
    }
}
