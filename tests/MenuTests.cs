/*
 * Exercises the splash screen, main menu, pause menu and its option panels, checking levels
 * loaded, time scale, drawn labels and saved preferences. PauseCamera, MainMenu and
 * KongStatsPrefab build the scenes that several tests share. Tests that load levels begin with
 * Host.Reset and Host.LevelOrder so that names such as "Menu" resolve. Settings changed in panels
 * are expected to reach PlayerPrefs only after the player resumes or saves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// A camera with both MenuManager and PauseMenu, which is the pairing the pause-menu tests need
    /// to open panels with keys.
    /// </summary>
    static GameObject PauseCamera()
    {
        GameObject cam = World.Camera();
        cam.AddComponent<MenuManager>();
        cam.AddComponent<PauseMenu>();
        return cam;
    }

    /// <summary>
    /// The stats prefab is handed in rather than made here, so J2 can check that returning to the
    /// menu does not create a second copy.
    /// </summary>
    static Menu MainMenu(GameObject kongStats)
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        Menu menu = cam.AddComponent<Menu>();
        menu.kongStats = kongStats;
        menu.gjStats = Host.Prefab("GJStats");
        return menu;
    }

    static GameObject KongStatsPrefab()
    {
        GameObject ks = Host.Prefab("KongStats");
        ks.tag = "KongStats";
        ks.AddComponent<KongStats>().timeInfoGUI = World.GuiPrefab("TimeInfo");
        return ks;
    }

    [Fact]
    public void J1_SplashLoadsTheMenuAfterTwoAndAHalfSecondsOrOnAnyKey()
    {
        Host.Reset();
        Host.LevelOrder("Splash", "Menu");
        new GameObject("Splash").AddComponent<Splash>();
        Host.Frames(120);
        Assert.Equal("", Application.loadedLevelName);
        Host.Frames(10);
        Assert.Equal("Menu", Application.loadedLevelName);

        Host.Reset();
        Host.LevelOrder("Splash", "Menu");
        new GameObject("Splash").AddComponent<Splash>();
        Host.Frames(2);
        Host.Press("Space");
        Host.Frame();
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void J2_MainMenuMakesTheStatsOnceAndLoadsTheChosenSystem()
    {
        Host.Reset();
        GameObject ks = KongStatsPrefab();
        Host.LevelOrder("Splash", "Menu", "Empty Sector");
        Host.Level("Menu", () => MainMenu(ks));
        Host.LoadLevel("Menu");
        Host.Frames(2);
        Assert.Contains(Host.Drawn, d => d.Kind == "Box" && d.Text.StartsWith("Welcome to "));
        Assert.True(World.Drew("Multiplayer Coming Soon"));
        Assert.Single(GameObject.FindGameObjectsWithTag("KongStats"));

        // The system choice only logs its name and stays in the menu. The level loads on the next
        // click.
        Run.Clicks("Level Select", "Tutorial System");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(World.Logged("Tutorial System"));
        Run.Clicks("Empty Sector");
        Assert.Equal("Empty Sector", Application.loadedLevelName);
        Host.LoadLevel("Menu");
        Host.Frames(2);
        // After a round trip to another level, still only one object has the KongStats tag.
        Assert.Single(GameObject.FindGameObjectsWithTag("KongStats"));

        Run.Clicks("Quit Game");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void J3_RenameDeitySavesResetsAndNamesThePauseMenu()
    {
        Host.Reset();
        Menu menu = MainMenu(KongStatsPrefab());
        Host.Frame();
        Run.Clicks("Rename Deity");
        Host.Queue("TextField", 0, "Zeus");
        Run.Clicks("Save Name");
        Assert.Equal("Zeus", PlayerPrefs.GetString("Name"));
        // Typing changes the working name at once. Reset Name and Back to Main Menu both go back
        // to the saved "Zeus".
        Host.Queue("TextField", 0, "Hera");
        Host.Frame();
        Run.Clicks("Reset Name");
        Assert.Equal("Zeus", menu.gName);
        Host.Queue("TextField", 0, "Hera");
        Host.Frame();
        Assert.Equal("Hera", menu.gName);
        Run.Clicks("Back to Main Menu");
        Assert.Equal("Zeus", menu.gName);

        GameObject cam = PauseCamera();
        Host.Frame();
        Host.Press("Tab");
        Host.Frame();
        Run.Clicks("Rename Deity");
        Host.Queue("TextField", 0, "Odin");
        Host.Frame();
        Run.Clicks("Save Name");
        // Saving a name from the pause menu also renames the camera object.
        Host.Frame();
        Assert.Equal("Odin", cam.name);
        Assert.Equal("Odin", PlayerPrefs.GetString("Name"));
    }

    [Fact]
    public void J4_CreditsScrollAndEndBackAtTheMainMenu()
    {
        Host.Reset();
        Menu menu = MainMenu(KongStatsPrefab());
        GameObject line = Host.Prefab("Line");
        GameObject credits = Host.Prefab("Credits");
        SWarsText text = credits.AddComponent<SWarsText>();
        text.textObj = line.AddComponent<TextMesh>();
        text.strings = new[] { "Made by", "the gods" };
        text.offset = new Vector3(0, -2, 0);
        text.actionGUI = World.GuiPrefab("Press Any Key");
        menu.credits = credits;
        Host.Frame();

        Run.Clicks("Credits");
        Assert.Equal(MenuLevels.Credits, menu.menuLevel);
        Host.Frames(10);
        // The credit lines are created as TextMesh children of the roll. After ten frames the roll
        // has moved upward past y = 0.4.
        Transform roll = menu.transform.GetComponentInChildren(typeof(SWarsText)).transform;
        Assert.Equal(new[] { "Made by", "the gods" }, roll.GetComponentsInChildren(typeof(TextMesh)).Select(t => ((TextMesh)t).text));
        Assert.True(roll.position.y > 0.4f);

        Host.Press("Space");
        Host.Frames(2);
        Assert.Equal(MenuLevels.MainMenu, menu.menuLevel);
        Assert.Null(Object.FindObjectsOfType(typeof(SWarsText)).FirstOrDefault());
        Assert.Contains(Host.Drawn, d => d.Kind == "Box" && d.Text.StartsWith("Welcome to "));

        // With a one-second destroy delay, the credits must end by themselves and return to the
        // main menu within 60 frames, without a key press.
        text.destroyDelay = 1;
        Run.Clicks("Credits");
        Host.Frames(60);
        Assert.Equal(MenuLevels.MainMenu, menu.menuLevel);
    }

    [Fact]
    public void J5_LoadGameNeedsASave()
    {
        Host.Reset();
        Host.LevelOrder("Splash", "Menu", "Loaded Level");
        MainMenu(KongStatsPrefab());
        Host.Frame();
        // With no "sObjsLength" key the click does nothing. Setting it, even to 0, lets the load
        // go ahead and brings the time scale back to 1 from 0.
        Run.Clicks("Load Game");
        Assert.Equal("", Application.loadedLevelName);
        PlayerPrefs.SetInt("sObjsLength", 0);
        Time.timeScale = 0;
        Run.Clicks("Load Game");
        Assert.Equal("Loaded Level", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void J6_TabPausesAndResumeBringsBackTheChosenTimeScale()
    {
        GameObject cam = PauseCamera();
        MenuManager manager = cam.GetComponent<MenuManager>();
        Host.Frame();

        Host.Press("Tab");
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.True(manager.paused);
        Assert.True(World.Drew("Game Is Paused"));

        Run.Clicks("Game Options", "Time Controls");
        // The slider is stored as tenths, so 20 becomes a time scale of 2. It is not applied while
        // paused, and only takes effect on Resume Game.
        Host.Queue("HorizontalSlider", 0, 20f);
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Run.Clicks("Back to Options", "Back to Pause Menu", "Resume Game");

        Assert.Equal(2f, Time.timeScale, 3);
        Assert.False(manager.paused);
        Host.Frame();
        Assert.False(World.Drew("Game Is Paused"));
        // Resuming writes the audio settings, and the untouched music volume is saved as 0.75.
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicVolume"));
    }

    [Fact]
    public void J6_PanelKeysOpenSwitchAndExitToMenuRestoresTime()
    {
        GameObject cam = PauseCamera();
        MenuManager manager = cam.GetComponent<MenuManager>();
        cam.AddComponent<TargetInfoDisplay>();
        cam.AddComponent<EmpireGUI>();
        Host.LevelOrder("Menu");
        Host.Frame();

        Host.Press("Spawn");
        Host.Frame();
        Assert.Equal(MenuManager.SelectedMenu.SpawnMenu, manager.selectedMenu);
        Assert.True(World.Drew("Spawn Menu"));
        Host.Press("TimeLord");
        Host.Frame();
        Assert.Equal(MenuManager.SelectedMenu.TimeLord, manager.selectedMenu);
        Assert.True(World.Drew("Time Controls"));
        Host.Press("Empire");
        Host.Frame();
        Assert.Equal(MenuManager.SelectedMenu.Empire, manager.selectedMenu);
        Host.Press("Tab");
        Host.Frame();
        Assert.Equal(MenuManager.SelectedMenu.PauseMenu, manager.selectedMenu);
        Assert.Equal(0, Time.timeScale);

        Host.Press("TargetInfo");
        Host.Frame();
        Assert.Equal(MenuManager.SelectedMenu.TargetInfo, manager.selectedMenu);
        Host.Press("Tab");
        Host.Frame();
        Assert.True(World.Drew("Game Is Paused"));
        Run.Clicks("Exit To Menu");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);

        // A pause camera kept across a load into "Multiplayer" still pauses with Tab, but the
        // TimeLord key does not open time controls there.
        Object.DontDestroyOnLoad(PauseCamera());
        Host.LoadLevel("Multiplayer");
        Host.Frame();
        Host.Press("Tab");
        Host.Frame();
        Host.Press("TimeLord");
        Host.Frame();
        Assert.True(World.Drew("Game Is Paused"));
        Assert.False(World.Drew("Time Controls"));
    }

    [Fact]
    public void J7_GraphicsOptionsApplyQualityLightsPhysicsRenderDistanceAndFullscreen()
    {
        GameObject cam = PauseCamera();
        cam.AddComponent<ImageEffectSet>();
        Bloom bloom = cam.AddComponent<Bloom>();
        CameraMotionBlur blur = cam.AddComponent<CameraMotionBlur>();
        cam.AddComponent<ColorCorrectionLut>();
        cam.AddComponent<Vignetting>();
        AntialiasingAsPostEffect aa = cam.AddComponent<AntialiasingAsPostEffect>();
        Host.Frame();
        Assert.Equal(5000, cam.camera.farClipPlane);
        Assert.True(bloom.enabled);
        Assert.False(blur.enabled);

        Host.Press("Tab");
        Host.Frame();
        Run.Clicks("Game Options", "Graphics Options");
        // Slider 0 sets quality level 5, which also turns on antialiasing and motion blur. Slider
        // 3 sets 8 physics solver iterations and slider 4 sets a far clip of 2000, with layer 8
        // culled at 1300.
        Host.Queue("HorizontalSlider", 0, 5f);
        Host.Queue("HorizontalSlider", 3, 8f);
        Host.Queue("HorizontalSlider", 4, 2000f);
        Run.Clicks("Fullscreen");
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.True(aa.enabled && blur.enabled);
        Assert.Equal(8, Physics.solverIterationCount);
        Assert.Equal(2000, cam.camera.farClipPlane);
        Assert.Equal(1300, cam.camera.layerCullDistances[8]);
        Assert.True(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);
        Run.Clicks("Back to Options", "Back to Pause Menu", "Resume Game");
        Host.Frame();
        Assert.Equal(5, PlayerPrefs.GetInt("quality"));
        // Load reads the prefs again, so a fullscreen flag of 0 returns to a windowed 800-pixel
        // width.
        PlayerPrefs.SetInt("fullscreen", 0);
        cam.GetComponent<PauseMenu>().Load();
        Assert.False(Screen.fullScreen);
        Assert.Equal(800, Screen.width);

        QualitySettings.SetQualityLevel(0, true);
        GameObject settings = new GameObject("Settings");
        settings.AddComponent<QualitySet>();
        settings.AddComponent<PerformanceManager>().useTFR = true;
        settings.AddComponent<TimestepMod>();
        // QualitySet restores level 5 from prefs, and useTFR sets a 40 frame target. The fixed
        // step of 0.01 equals 0.02 scaled by the 0.5 time scale.
        Time.timeScale = 0.5f;
        Host.Frame();
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.Equal(40, Application.targetFrameRate);
        Assert.Equal(0.01f, Time.fixedDeltaTime, 4);
    }

    [Fact]
    public void J8_AudioSlidersDriveEffectsAndStreamedMusic()
    {
        byte[] music = { 1, 2, 3, 4 };
        using LocalServer server = new LocalServer(music);
        PauseCamera();
        GameObject sfx = new GameObject("Sfx");
        AudioSource effects = sfx.AddComponent<AudioSource>();
        sfx.AddComponent<EVolControl>().randMod = false;
        GameObject player = new GameObject("Music");
        AudioSource song = player.AddComponent<AudioSource>();
        MVolControl control = player.AddComponent<MVolControl>();
        control.streaming = true;
        control.url = server.Url + "song.mp3";
        Host.Frame();

        Host.Press("Tab");
        Host.Frame();
        Run.Clicks("Game Options", "Audio Options");
        // Slider 0 is effects volume and slider 1 is music volume. While paused, a time-linked
        // effects source has pitch 0.
        Host.Queue("HorizontalSlider", 0, 0.5f);
        Host.Queue("HorizontalSlider", 1, 0.25f);
        Host.Frames(2);
        Assert.Equal(0.5f, effects.volume, 3);
        Assert.Equal(0f, effects.pitch);
        AudioSource tuned = new GameObject("Tuned").AddComponent<AudioSource>();
        // With timeEffect off, the pitch stays fixed between frames.
        tuned.gameObject.AddComponent<EVolControl>().timeEffect = false;
        Host.Frames(2);
        float pitch = tuned.pitch;
        Host.Frames(10);
        Assert.Equal(pitch, tuned.pitch);
        Assert.Equal(0.25f, song.volume, 3);
        Assert.True(Run.Until(() => song.isPlaying));
        // Streaming is expected to fetch the song once and start playing it.
        Assert.Single(server.Requests);

        Host.Reset();
        // A plain music source with no streaming takes its volume from the saved "MusicVolume" at
        // start.
        PlayerPrefs.SetFloat("MusicVolume", 0.4f);
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        AudioSource plain = new GameObject("Music").AddComponent<AudioSource>();
        plain.gameObject.AddComponent<MVolControl>();
        Host.Frame();
        Assert.Equal(0.4f, plain.volume, 3);
    }

    [Fact]
    public void J9_MouseOptionsInvertSensitivityAndReticle()
    {
        PauseMenu pause = PauseCamera().GetComponent<PauseMenu>();
        Texture dot = new Texture(), cross = new Texture();
        pause.reticles = new[] { dot, cross };
        GameObject reticle = new GameObject("Reticle") { tag = "Reticle" };
        reticle.AddComponent<GUITexture>();
        Host.Frame();

        Host.Press("Tab");
        Host.Frame();
        Run.Clicks("Game Options", "Mouse Options");
        // Slider 0 sets sensitivity 7 and slider 1 picks reticle index 1, which the tagged Reticle
        // object then shows.
        Host.Queue("HorizontalSlider", 0, 7f);
        Host.Queue("HorizontalSlider", 1, 1f);
        Run.Clicks("Invert Y");
        Assert.True(pause.yInvert);
        Assert.False(pause.xInvert);
        Assert.Same(cross, reticle.guiTexture.texture);
        Run.Clicks("Back to Options", "Back to Pause Menu", "Resume Game");
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("yInvert"));
        Assert.Equal(7f, PlayerPrefs.GetFloat("Sensitivity"));
    }

    [Fact]
    public void J10_TimeLordKeySetsTheTimeScaleAppliedOnUnpause()
    {
        GameObject cam = PauseCamera();
        Host.Frame();
        Host.Press("TimeLord");
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        // The TimeLord slider is in tenths: 5 becomes 0.5, which is applied when the panel closes.
        Host.Queue("HorizontalSlider", 0, 5f);
        Host.Frame();
        Assert.Equal(0.5f, cam.GetComponent<MenuManager>().timeScale, 3);
        Host.Press("TimeLord");
        Host.Frame();
        Assert.Equal(0.5f, Time.timeScale, 3);
        Assert.False(World.Drew("Time Controls"));

        Host.Frame();
        Host.Press("TimeLord");
        Host.Frame();
        // A slider value of -10 is stored as -1. Closing the panel then leaves time stopped, at
        // scale 0 with Time.time unchanged.
        Host.Queue("HorizontalSlider", 0, -10f);
        Host.Frame();
        Assert.Equal(-1, cam.GetComponent<MenuManager>().timeScale, 3);
        float paused = Time.time;
        Host.Press("TimeLord");
        Host.Frames(3);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(paused, Time.time);
    }
}
