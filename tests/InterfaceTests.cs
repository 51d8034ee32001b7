/*
 * Drives the in-game interface through simulated frames, key presses, button clicks and queued
 * widget values, then checks the scene and the saved preferences. The areas covered are the spawn
 * menu, saving and loading, target info, empire management, god levels, notifications, stats,
 * screenshots, god power swapping and camera flight. Each test builds its own scene from named
 * prefabs before the first frame. Many checks read PlayerPrefs or drawn text rather than component
 * fields, so keys and exact strings are part of what is tested.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InterfaceTests
{
    /// <summary>
    /// Shorthand that every test uses to get a bare named prefab, which is then filled with
    /// components by hand.
    /// </summary>
    static GameObject Named(string name) { return Host.Prefab(name); }

    [Fact]
    public void J11_SpawnMenuSpawnsAheadNotifiesRewardsAndCountsBehindTheGate()
    {
        // The asteroid carries 10 metal and mass 4, and the field generator copies it into the box
        // from (-5,-5,5) to (5,5,15). The later assertions allow rock counts of 5 to 10 and metal
        // of 5 to 15 around these values.
        GameObject asteroid = Named("Asteroid");
        asteroid.AddComponent<Rigidbody>().mass = 4;
        asteroid.AddComponent<Res>().metal = 10;
        GameObject field = Named("Asteroid Field");
        ObjectGenerator generator = field.AddComponent<ObjectGenerator>();
        generator.objects = new[] { asteroid };
        generator.offset1 = new Vector3(-5, -5, 5);
        generator.offset2 = new Vector3(5, 5, 15);
        // The pause menu's prefab slots must be filled inside the sector setup callback so they
        // are in place before the first frame runs its GUI.
        Game.Sector(cam =>
        {
            PauseMenu menu = cam.GetComponent<PauseMenu>();
            menu.blackHole = Named("Black Hole");
            menu.comet = Named("Comet");
            menu.turret = Named("Turret");
            menu.shipyard = Named("Shipyard");
            menu.nebula = Named("Nebula");
            menu.asteroidField = field;
            menu.planet = new[] { "Earth", "Dune", "Pandora", "Fortuna", "Mars" }.Select(Named).ToArray();
            menu.star = new[] { "Sun", "Sirius", "Betelgeuse", "Vega" }.Select(Named).ToArray();
        });
        Host.Frame();
        Host.Press("Spawn");
        Host.Frame();

        // After the first spawn button is clicked, the test expects no Comet to exist. The second
        // click therefore finds nothing to press, and only the black hole and its notice appear.
        Run.Clicks("Spawn Black Hole", "Spawn Comet");
        Assert.NotNull(GameObject.Find("Black Hole"));
        Assert.Null(GameObject.Find("Comet"));
        Assert.Contains("A Black Hole Was Spawned.", Game.Notes());

        string[][] spawns =
        {
            new[] { "Spawn Comet", "Comet" }, new[] { "Turret (Buggy)", "Turret" }, new[] { "Spawn Shipyard", "Shipyard" },
            new[] { "Planet Selection", "Spawn Pandora", "Pandora", "Back to Spawn Menu" },
            new[] { "Star Selection", "Spawn Sirius", "Sirius", "Back to Spawn Menu" },
        };
        foreach (string[] spawn in spawns)
        {
            Host.Press("Spawn");
            Host.Frames(4);
            Host.Press("Spawn");
            Host.Frame();
            // Each entry leaves out the spawned object's name and clicks the rest. For {"Spawn
            // Comet","Comet"} (length 2) index 1 is dropped, so only "Spawn Comet" is clicked. For
            // the four-entry planet row index 2 ("Pandora") is dropped, so the clicks are "Planet
            // Selection", "Spawn Pandora", "Back to Spawn Menu".
            Run.Clicks(spawn.Where((s, i) => i != spawn.Length - (spawn.Length > 2 ? 2 : 1)).ToArray());
            GameObject made = GameObject.Find(spawn[spawn.Length > 2 ? 2 : 1]);
            // A z greater than 1 is how the test checks that the object was placed ahead of the
            // camera rather than at the origin.
            Assert.True(made.transform.position.z > 1);
        }
        Assert.Contains("Planet Pandora Was Spawned.", Game.Notes());
        Assert.Contains("Sirius Was Spawned.", Game.Notes());

        Run.Clicks("Spawn Nebula", "Spawn Asteroid Field");
        Host.Frame();
        Assert.NotNull(GameObject.Find("Nebula"));
        // Rocks are found by their Res component, so only the generated asteroids are counted.
        // None of the other spawned prefabs here has one.
        GameObject[] rocks = Object.FindObjectsOfType(typeof(Res)).Select(r => ((Res)r).gameObject).ToArray();
        Assert.InRange(rocks.Length, 5, 10);
        Assert.All(rocks, r => Assert.InRange(r.GetComponent<Res>().metal, 5, 15));
        // Pressing Spawn again and waiting two frames must leave every rock moving. Rocks still at
        // rest fail the check.
        Host.Press("Spawn");
        Host.Frames(2);
        Assert.All(rocks, r => Assert.True(r.rigidbody.velocity.magnitude > 0));
        // Eight spawns were made in total: black hole, comet, turret, shipyard, Pandora, Sirius,
        // nebula and asteroid field. The expected 80 experience is 10 per spawn.
        Assert.Equal(8, PlayerPrefs.GetInt("ObjectSpawns"));
        Assert.Equal(80, Game.Experience);
    }

    [Fact]
    public void J12_SaveKeepsTheUniverseAndLoadedLevelRebuildsIt()
    {
        GameObject earthPrefab = Named("Earth");
        earthPrefab.tag = "Planet";
        earthPrefab.AddComponent<Planet>();
        earthPrefab.AddComponent<Res>();
        earthPrefab.AddComponent<Health>();
        earthPrefab.AddComponent<Rigidbody>();
        GameObject cam = Game.Sector();
        GameObject ks = GameObject.FindWithTag("KongStats");
        SL sl = ks.AddComponent<SL>();
        sl.planetPrefabs = new[] { earthPrefab, Named("Dune"), Named("Pandora"), Named("Fortuna") };
        sl.starPrefabs = new[] { Named("Sun") };
        sl.asteroidPrefabs = new[] { Named("Stony"), Named("Metallic") };
        sl.shipPrefabs = new[] { Named("Frigate") };
        sl.nebula = Named("Nebula");
        // The empires are built by a delegate so the same two tagged Empire objects can be made
        // again inside the loaded level before the loader runs.
        System.Action empires = () =>
        {
            foreach (string name in new[] { "Unaligned", "Red" }) new GameObject(name) { tag = "Empire" }.AddComponent<Empire>();
        };
        empires();
        // Earth is placed at x = 10 with mass 50, scale 2 and a 90° yaw. Each of these must
        // survive the save and load round trip.
        GameObject earth = World.Body("Earth", "Planet", new Vector3(10, 0, 0), 1, 50);
        earth.transform.localScale = Vector3.one * 2;
        earth.transform.rotation = Quaternion.Euler(0, 90, 0);
        earth.AddComponent<Planet>().empire = GameObject.Find("Red").transform;
        earth.AddComponent<Res>().metal = 40;
        earth.AddComponent<Health>().maxHealth = 300;
        World.Body("Sun", "Star", new Vector3(0, 0, 100), 5, 1000);
        World.Body("Metallic Rock", "Asteroid", new Vector3(5, 5, 5)).AddComponent<MicroHealth>();
        World.Body("Cloud", "Nebula", new Vector3(0, 30, 0)).AddComponent<Res>().hydrogen = 20;
        Host.Frame();

        Host.Press("Tab");
        Host.Frame();
        Run.Clicks("Save");
        // Four bodies are saved: Earth, Sun, Metallic Rock and Cloud. The search below finds
        // Earth's slot by name, because the slot order is not fixed.
        Assert.Equal(4, PlayerPrefs.GetInt("sObjsLength"));
        int i = Enumerable.Range(0, 4).Single(n => PlayerPrefs.GetString("sName" + n) == "Earth");
        Assert.Equal("Red", PlayerPrefs.GetString("sEmpire" + i));
        Assert.Equal(40, PlayerPrefs.GetFloat("sObj" + i + "Metal"));
        Assert.Equal(300, PlayerPrefs.GetFloat("sObj" + i + "MHealth"));

        // The loaded level needs a main camera and the same empire names before LoadOnLevelLoad
        // runs. Otherwise the planet's empire reference could not be resolved by name.
        Host.Level("Loaded Level", () =>
        {
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            empires();
            new GameObject("Loader").AddComponent<LoadOnLevelLoad>();
        });
        Run.Clicks("Load");
        Host.Frame();
        GameObject loaded = GameObject.Find("Earth");
        Assert.Equal(new Vector3(10, 0, 0), loaded.transform.position);
        Assert.Equal(Vector3.one * 2, loaded.transform.localScale);
        // A yaw of 90° turns the forward axis (0,0,1) into (1,0,0), so the restored rotation shows
        // as a forward vector near Vector3.right.
        World.Near(Vector3.right, loaded.transform.forward);
        Assert.Equal(40, loaded.GetComponent<Res>().metal);
        Assert.Equal(50, loaded.rigidbody.mass);
        Assert.Equal(300, loaded.GetComponent<Health>().maxHealth);
        Assert.Same(GameObject.Find("Red").transform, loaded.GetComponent<Planet>().empire);
        Assert.NotNull(GameObject.Find("Sun"));
        // The saved "Metallic Rock" comes back as an object named "Metallic". This is the matching
        // entry in the asteroid prefab list.
        Assert.NotNull(GameObject.Find("Metallic"));
        World.Near(new Vector3(0, 30, 0), GameObject.Find("Nebula").transform.position);
    }

    [Fact]
    public void J13_TargetInfoShowsAndEditsWhatTheCameraFaces()
    {
        GameObject cam = Game.Sector(c => c.AddComponent<TargetInfoDisplay>());
        foreach (string name in new[] { "Unaligned", "Red" }) new GameObject(name) { tag = "Empire" }.AddComponent<Empire>();
        GameObject planet = World.Body("Earth", "Planet", new Vector3(0, 0, 20), 1, 2.5f);
        planet.AddComponent<Health>();
        planet.AddComponent<Res>().metal = 7;
        planet.AddComponent<Planet>();
        Host.Frames(2);
        // The planet's rigidbody mass of 2.5 is displayed as "Mass: 25", so the panel shows mass
        // times ten.
        Assert.True(World.Drew("Earth\nDistance: 19\nMass: 25\nHealth: 100/100\nMetal: 7"));

        Host.Press("TargetInfo");
        Host.Frame();
        // Queued values are read by widget order within the edit panel. The planet's text area 0
        // "50" becomes mass 5 (50 / 10, the same scaling as the display). Slider 0 is scale, text
        // area 1 is metal, slider 1 is current health, text area 2 is max health and slider 2 is
        // the empire index.
        Host.Queue("TextArea", 0, "50");
        Host.Queue("HorizontalSlider", 0, 3f);
        Host.Queue("TextArea", 1, "30");
        Host.Queue("HorizontalSlider", 1, 40f);
        Host.Queue("TextArea", 2, "150");
        Host.Queue("HorizontalSlider", 2, 1f);
        Host.Frame();
        Assert.Equal(5, planet.rigidbody.mass);
        Assert.Equal(Vector3.one * 3, planet.transform.localScale);
        Assert.Equal(30, planet.GetComponent<Res>().metal);
        Assert.Equal(40, planet.GetComponent<Health>().curHealth);
        Assert.Equal(150, planet.GetComponent<Health>().maxHealth);
        Assert.Same(GameObject.Find("Red").transform, planet.GetComponent<Planet>().empire);
        // A negative max health entry is expected to come out as 0.1 rather than -4.
        Host.Queue("TextArea", 2, "-4");
        Host.Frame();
        Assert.Equal(0.1f, planet.GetComponent<Health>().maxHealth);

        Host.Press("TargetInfo");
        Host.Frame();
        GameObject turret = World.Body("Turret", "Untagged", new Vector3(0, 20, 0));
        turret.AddComponent<Turret>().cannons = new GameObject[0];
        // A pitch of -90° points the camera straight up at the turret at (0,20,0). For the turret,
        // text area 1 edits the attack distance and slider 1 the empire.
        cam.transform.rotation = Quaternion.Euler(-90, 0, 0);
        Host.Frame();
        Host.Press("TargetInfo");
        Host.Frame();
        Host.Queue("TextArea", 1, "75");
        Host.Queue("HorizontalSlider", 1, 1f);
        Host.Frame();
        Assert.Equal(75, turret.GetComponent<Turret>().attackDist);
        Assert.Same(GameObject.Find("Red").transform, turret.GetComponent<Turret>().empire);
        GameObject fort = World.Body("Fort", "Untagged", new Vector3(20, 0, 0));
        fort.AddComponent<Turret>().cannons = new GameObject[0];
        fort.AddComponent<Planet>();
        // A yaw of 90° faces the fort at (20,0,0). The fort has both Turret and Planet, and the
        // test expects its turret empire to be Unaligned.
        cam.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Frames(2);
        Assert.Same(GameObject.Find("Unaligned").transform, fort.GetComponent<Turret>().empire);

        // A yaw of 180° faces -z, where nothing was placed, so the panel must show "No Target".
        cam.transform.rotation = Quaternion.Euler(0, 180, 0);
        Host.Frame();
        Assert.True(World.Drew("No Target"));
    }

    [Fact]
    public void J14_EmpireManagementTogglesSavesAndLoadsOnAwake()
    {
        GameObject frigate = Named("Frigate"), sniper = Named("Sniper");
        Empire red = null;
        GameObject cam = World.Camera();
        foreach (string name in new[] { "Red", "Blue" })
        {
            Empire e = new GameObject(name) { tag = "Empire" }.AddComponent<Empire>();
            e.ships = new[] { frigate };
            red = red ?? e;
        }
        cam.AddComponent<MenuManager>();
        cam.AddComponent<EmpireGUI>().frigates = new[] { frigate, sniper };
        // 250 frames are run before the first key press so the camera scripts finish their
        // start-up work.
        Host.Frames(250);

        Host.Press("Empire");
        Host.Frame();
        Assert.True(World.Drew("Empire Management"));
        // In the first pass slider 1 chooses the frigate class: index 1 is sniper for the first
        // empire, Red. "War Hungry" is expected to add every other empire, here Blue, to Red's
        // warring list.
        Host.Queue("HorizontalSlider", 1, 1f);
        Run.Clicks("War Hungry", "Advanced Targeting", "Save Settings");
        Assert.True(red.warHungry);
        Assert.Equal(new[] { GameObject.Find("Blue") }, red.warringEmpires);
        Assert.True(red.advancedTargeting);
        Assert.Same(sniper, red.ships[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("RedFI"));
        Assert.Equal(1, PlayerPrefs.GetInt("RedAT"));
        Assert.Equal(1, PlayerPrefs.GetInt("RedWH"));

        // The fields are altered by hand, and then a new EmpireGUI is switched on. Its Awake must
        // put back the saved settings, proving they come from PlayerPrefs and not from memory.
        red.advancedTargeting = false;
        red.ships[0] = frigate;
        GameObject other = new GameObject("Other");
        other.SetActive(false);
        other.AddComponent<EmpireGUI>().frigates = new[] { frigate, sniper };
        other.SetActive(true);
        Assert.True(red.advancedTargeting);
        Assert.Same(sniper, red.ships[0]);

        Host.Press("Empire");
        Host.Frame();
        other.SendMessage("EmpireMenu", true);
        // Slider 0 selects the second empire, Blue. Its class label and ship stay Frigate, so
        // Red's sniper choice did not leak over.
        Host.Queue("HorizontalSlider", 0, 1f);
        Host.Frame();
        Assert.True(World.Drew("Frigate Class: Frigate"));
        Assert.Same(frigate, GameObject.Find("Blue").GetComponent<Empire>().ships[0]);
    }

    [Fact]
    public void J15_GodLevelLevelsUpSavesReportsAndDraws()
    {
        GameObject cam = Game.Sector();
        GameObject.FindWithTag("KongStats").SendMessage("OnKongregateAPILoaded", "7|zeus|token");
        Host.Frame();
        // 150 experience is expected to give level 2 with the next level at 282. The bar reads 50
        // of 182, and its width is 200 * 50 / 182 ≈ 54.945 pixels, compared to three decimals.
        cam.BroadcastMessage("Experience", 150);
        Host.Frame();
        GodLevel god = cam.GetComponent<GodLevel>();
        Assert.Equal(2, god.godLevel);
        Assert.Equal(282, god.nextLevel);
        GameObject bar = GameObject.Find("GodLevelGUI(Clone)");
        Assert.Equal("GodLevel: 2 || Exp To Next: 50/182", bar.guiText.text);
        Assert.Equal(200 * 50 / 182f, bar.guiTexture.pixelInset.width, 3);

        // The progress is written to prefs and submitted as stats only after a further 100 frames.
        Host.Frames(100);
        Assert.Equal(150, PlayerPrefs.GetInt("exp"));
        Assert.Equal(2, PlayerPrefs.GetInt("GL"));
        Assert.Contains(Host.ExternalCalls, c => c.SequenceEqual(new object[] { "kongregate.stats.submit", "GodLevel", 2 }));
        Assert.Contains(Host.ExternalCalls, c => c.SequenceEqual(new object[] { "kongregate.stats.submit", "Experience", 150 }));
    }

    [Fact]
    public void J16_NotificationsStackFiveDeepPushDownAndFade()
    {
        Game.Sector();
        Host.Frame();
        // Seven notes are sent, but only the newest five are kept. Sorting by height puts note 7
        // on top at half the screen height plus 5, with older notes pushed below it.
        for (int n = 1; n <= 7; n++) Camera.main.SendMessage("Notify", "note " + n);
        Host.Frame();
        GUIText[] shown = Object.FindObjectsOfType(typeof(NotificationText)).Select(t => ((Component)t).guiText)
            .OrderByDescending(t => t.pixelOffset.y).ToArray();
        Assert.Equal(new[] { "note 7", "note 6", "note 5", "note 4", "note 3" }, shown.Select(t => t.text));
        Assert.Equal(Screen.height / 2 + 5, shown[0].pixelOffset.y);

        // After 140 frames all five notes remain. After 40 more they have all faded out.
        Host.Frames(140);
        Assert.Equal(5, Game.Notes().Length);
        Host.Frames(40);
        Assert.Empty(Game.Notes());
    }

    [Fact]
    public void J17_StatsCountInPrefsAndSubmitOnceThePortalAnswers()
    {
        Host.Reset();
        Host.LevelOrder("Splash", "Menu", "Empty Sector");
        Host.Level("Menu", () => World.KongStats());
        Host.LoadLevel("Menu");
        GameObject ks = GameObject.FindWithTag("KongStats");
        Host.Frame();
        // Before the portal answers, usage is counted in PlayerPrefs only. Nothing is submitted,
        // and the only outside activity is the initAPI evaluation.
        ks.SendMessage("GPUse", "editor");
        Assert.Equal(1, PlayerPrefs.GetInt("EditorsUsed"));
        Assert.Equal(1, PlayerPrefs.GetInt("GodPowersUsed"));
        Assert.Empty(Host.ExternalCalls);
        Assert.Contains("initAPI('KongStats', 'OnKongregateAPILoaded')", Host.ExternalEvals[0]);

        // Once the login string arrives, the username is taken from it and the counts built up
        // earlier are submitted. The weapon, god power, spawn and level-load counts are included,
        // along with play time, expected as 5 seconds after the 250 frames.
        ks.SendMessage("OnKongregateAPILoaded", "7|zeus|token");
        ks.SendMessage("GPUse", "weapon");
        ks.SendMessage("SpawnUse");
        Host.LoadLevel("Empty Sector");
        Host.Frames(250);
        string[] submitted = Host.ExternalCalls.Select(c => c[1] + "=" + c[2]).ToArray();
        Assert.Equal("zeus", ks.GetComponent<KongStats>().username);
        foreach (string stat in new[] { "Weapons Used=1", "GodPowers Used=2", "Object Spawns=1", "Levels Loaded=1", "Times Played=1", "Total Play Time=5" })
            Assert.Contains(stat, submitted);
        Assert.Equal(5, PlayerPrefs.GetInt("TotalPlayTime"));
        Assert.Equal("Total Time This Session: 5 Seconds", GameObject.Find("TimeInfo(Clone)").guiText.text);
    }

    [Fact]
    public void J18_ScreenshotPostsAPngNamedForTheUser()
    {
        using LocalServer server = new LocalServer(new byte[0]);
        World.Camera();
        World.KongStats();
        new GameObject("Shooter").AddComponent<Screenshot>().screenShotURL = server.Url + "cgi-bin/screenshot.pl";
        Host.Frame();
        Host.Press("Screenshot");
        Assert.True(Run.Until(() => World.Logged("Finished Uploading Screenshot")));
        Assert.True(server.Requests.TryDequeue(out var upload));
        Assert.StartsWith("multipart/form-data", upload.ContentType);
        // The body is decoded as Latin-1 so that each byte becomes one character. The PNG
        // signature byte 0x89 then shows as U+0089, and the file name is checked as text.
        string body = System.Text.Encoding.Latin1.GetString(upload.Body);
        // With no login data the user name is Guest.
        Assert.Contains("name=fileUpload; filename=Guest_screenshot2.png", body);
        Assert.Contains("\u0089PNG", body);
    }

    [Fact]
    public void J19_GodPowerSelectionKeepsOnePowerActive()
    {
        GameObject cam = World.Camera();
        // The camera is disabled while the power lists are assigned, so GPSwaper's start-up sees
        // them filled and leaves only the first editor, MassMod, active.
        cam.SetActive(false);
        GPSwaper swaper = cam.AddComponent<GPSwaper>();
        System.Func<string[], GameObject[]> powers = names => names.Select(n =>
        {
            GameObject p = new GameObject(n);
            p.transform.parent = cam.transform;
            return p;
        }).ToArray();
        swaper.editors = powers(new[] { "MassMod", "Resizer" });
        swaper.weapons = powers(new[] { "Laser" });
        swaper.physics = powers(new[] { "Push", "Pull" });
        swaper.spawns = powers(new[] { "ObjectSpawner" });
        cam.SetActive(true);
        // The flat order is MassMod 0, Resizer 1, Laser 2, Push 3, Pull 4, ObjectSpawner 5. After
        // Weapons, Physics, Physics the current index is 4, which is Pull.
        GameObject[] all = swaper.editors.Concat(swaper.weapons).Concat(swaper.physics).Concat(swaper.spawns).ToArray();
        System.Func<string> active = () => string.Join(",", all.Where(p => p.activeSelf).Select(p => p.name));
        Assert.Equal("MassMod", active());

        foreach (string key in new[] { "Weapons", "Physics", "Physics" })
        {
            Host.Press(key);
            Host.Frames(2);
        }
        Assert.Equal("Pull", active());
        Assert.Equal(4, swaper.curGP);
        // A scroll value of 2 moves the selection from Pull back to Push.
        Host.Axis("Mouse ScrollWheel", 2);
        Host.Frames(3);
        Assert.Equal("Push", active());
        Host.Press("Spawns");
        Host.Frame();
        Assert.True(World.Drew("Spawns\nGodPower: ObjectSpawner"));
        Assert.Equal("ObjectSpawner", active());
        // CheckUnlocks(4) with an unlock level of 3 adds Freeze to the editors. Three Editors
        // presses then move the selection on until Freeze is shown.
        swaper.editorsUnlocks = powers(new[] { "Freeze" });
        swaper.editorsUnlockLevels = new[] { 3 };
        swaper.CheckUnlocks(4);
        Host.Axis("Mouse ScrollWheel", 0);
        foreach (string key in new[] { "Editors", "Editors", "Editors" })
        {
            Host.Press(key);
            Host.Frames(2);
        }
        Assert.True(World.Drew("Editors\nGodPower: Freeze"));
    }

    [Fact]
    public void J20_CameraFliesBoostsZoomsAndThingsFaceIt()
    {
        GameObject cam = World.Camera();
        cam.AddComponent<CameraFly>();
        cam.AddComponent<Zoom>();
        GameObject crosshair = new GameObject("Crosshair");
        crosshair.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 32, 32);
        crosshair.AddComponent<Target>();
        GameObject far = new GameObject("Far");
        far.transform.position = new Vector3(0, 0, 50);
        far.AddComponent<FacePlayer>();
        GameObject mars = new GameObject("Mars");
        mars.transform.position = new Vector3(30, 0, 0);
        GameObject tag = new GameObject("Tag");
        tag.transform.parent = mars.transform;
        tag.transform.localPosition = Vector3.zero;
        tag.AddComponent<NameTag>().tm = tag.AddComponent<TextMesh>();
        Host.Frames(10);
        // (1024 − 32) / 2 = 496 and (768 − 32) / 2 = 368, which places the 32-pixel crosshair in
        // the centre of a 1024 by 768 screen.
        Assert.Equal(new Rect(496, 368, 32, 32), crosshair.guiTexture.pixelInset);
        // The FacePlayer object at z = 50 turns toward the camera at the origin, so its forward
        // vector is -z. The name tag on Mars at x = 30 likewise faces -x.
        World.Near(new Vector3(0, 0, -1), far.transform.forward);
        Assert.Equal("Mars", tag.GetComponent<TextMesh>().text);
        World.Near(new Vector3(-1, 0, 0), tag.transform.forward);

        Host.Hold("Zoom");
        Host.Frame();
        Assert.Equal(40, cam.camera.fov);
        Host.Release("Zoom");
        Host.Frame();
        Assert.Equal(60, cam.camera.fov);

        // Fifty frames of full forward input move the camera 2 units. With Boost the next fifty
        // frames add about 4 more, reaching z ≈ 6, and the field of view widens from 60 to 66.
        Host.Axis("Vertical", 1);
        Host.Frames(50);
        Assert.Equal(2f, cam.transform.position.z, 2);
        Host.Press("Boost");
        Host.Frames(50);
        Assert.Equal(66f, cam.camera.fov, 2);
        Assert.InRange(cam.transform.position.z, 5.9f, 6.1f);
    }
}
