// A console stand-in for the engine's player: it builds the game's levels in code from small
// prefabs (blank placeholders stand for art), runs frames on the engine stand-in and takes
// commands from standard input. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game's scripts from the console. Main resets the engine, restores PlayerPrefs from
/// sandbox.prefs, registers a builder for each of the four levels and loads Splash. It then runs
/// commands one line at a time until input ends, a quit command arrives or the game asks to quit,
/// and saves the prefs again. When standard input has no line at all, the fixed BuiltIn script runs
/// instead. The level builders assemble scenes from prefabs that Prefab makes once and caches for
/// the life of the process, so every level shares the same asset objects.
/// </summary>
static class Program
{
    /// <summary>
    /// A path relative to the working directory. It is read before the first level loads and
    /// written once the command loop ends, including after quit.
    /// </summary>
    const string PrefsFile = "sandbox.prefs";
    /// <summary>
    /// Prefab cache keyed by name. Only the first call for a name runs its build action; later
    /// calls return that same object and ignore their own action.
    /// </summary>
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// The number of Host.Log entries Show has already printed. Show skips that many and then
    /// stores the new count, so each frames command lists only the lines logged since the last one.
    /// </summary>
    static int logShown;

    /// <summary>
    /// Demo run used when standard input is empty. It waits past the splash, clicks into Empty
    /// Sector, presses Weapons, aims the camera at the placed Stony Asteroid and holds GodPower for
    /// 40 frames. It then goes through the pause menus to save and spawn a black hole before
    /// resuming. Each press or click is followed by a frames entry because Host applies input from
    /// the next frame or GUI pass.
    /// </summary>
    static readonly string[] BuiltIn =
    {
        "frames 10", "press Space", "frames 3", "click Level Select", "frames 1", "click Empty Sector", "frames 3",
        "press Weapons", "frames 2", "aim Stony Asteroid", "hold GodPower", "frames 40", "release GodPower", "frames 1",
        "press Tab", "frames 1", "click Save", "frames 1", "click Spawn Menu", "frames 1", "click Spawn Black Hole", "frames 1",
        "click Back to Pause Menu", "frames 1", "click Resume Game", "frames 2",
    };

    static void Main()
    {
        // Reset must come first because it replaces the whole engine state; prefs, levels or input
        // set before it would be lost.
        Host.Reset();
        // Show prints log lines itself, so an echo from Debug as well would print each line twice.
        Host.EchoLog = false;
        Host.LoadPrefs(PrefsFile);
        Host.LevelOrder("Splash", "Menu", "Empty Sector", "Loaded Level");
        Host.Level("Splash", () => new GameObject("Splash").AddComponent<Splash>());
        Host.Level("Menu", BuildMenu);
        // The two sector levels share BuildSector and differ only in the flag.
        Host.Level("Empty Sector", () => BuildSector(true));
        Host.Level("Loaded Level", () => BuildSector(false));
        Host.LoadLevel("Splash");

        // The first line is read on its own to tell whether any input exists at all. Null means
        // standard input is already at its end, and only then does BuiltIn run; an empty line is
        // still input.
        string line = Console.ReadLine();
        // A first line that exists is put back in front of the lazy Lines sequence. Later lines
        // are read only as the loop asks for them, so typed commands are answered one at a time.
        IEnumerable<string> commands = line == null ? BuiltIn : Enumerable.Repeat(line, 1).Concat(Lines());
        // The loop stops when Run returns false for quit or once a frame has set the quit request.
        // Prefs are saved in both cases and also when input runs out.
        foreach (string command in commands)
            if (!Run(command.Trim()) || Host.QuitRequested) break;
        Host.SavePrefs(PrefsFile);
    }

    /// <summary>
    /// Yields lines lazily until ReadLine returns null at the end of input.
    /// </summary>
    static IEnumerable<string> Lines()
    {
        for (string l = Console.ReadLine(); l != null; l = Console.ReadLine()) yield return l;
    }

    /// <summary>
    /// Turns one trimmed command into Host calls and returns false only for quit. Numbers are read
    /// with int.Parse and float.Parse, so a missing or malformed number throws out of Main. In that
    /// case the prefs are not saved, unlike an unknown verb, which is only reported.
    /// </summary>
    static bool Run(string command)
    {
        // The split happens at the first space only. "click Level Select" gives the verb click and
        // the argument "Level Select" with its space kept, and a bare verb gets an empty argument.
        string[] p = command.Split(' ', 2);
        string arg = p.Length > 1 ? p[1] : "";
        switch (p[0])
        {
            case "": break;
            // Only this command prints the screen, so the effect of input commands is seen at the
            // next frames.
            case "frames": Host.Frames(int.Parse(arg)); Show(); break;
            case "hold": Host.Hold(arg); break;
            case "release": Host.Release(arg); break;
            case "press": Host.Press(arg); break;
            case "click": Host.Click(arg); break;
            // "type N text" queues the text for both the N-th TextField and the N-th TextArea,
            // because the command does not say which kind is meant. "type 0 hi there" queues "hi
            // there" for both index 0 entries, and "type 0" queues an empty string.
            case "type":
                string[] t = arg.Split(' ', 2);
                int field = int.Parse(t[0]);
                string text = t.Length > 1 ? t[1] : "";
                Host.Queue("TextField", field, text);
                Host.Queue("TextArea", field, text);
                break;
            // The value is parsed with the invariant culture, so it takes a decimal point whatever
            // the machine's locale, as in "slider 1 0.5".
            case "slider":
                string[] s = arg.Split(' ');
                Host.Queue("HorizontalSlider", int.Parse(s[0]), float.Parse(s[1], CultureInfo.InvariantCulture));
                break;
            case "axis":
                // Axis names can contain spaces, so the value is whatever follows the last space:
                // "axis Mouse X 0.5" sets axis "Mouse X" to 0.5. An argument with no space gives
                // cut -1, and Substring then throws.
                int cut = arg.LastIndexOf(' ');
                Host.Axis(arg.Substring(0, cut), float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture));
                break;
            case "aim":
                // The lookup is by exact name. Place gives each placed copy its prefab's name,
                // which is how "aim Stony Asteroid" finds the asteroid placed in Empty Sector.
                GameObject target = GameObject.Find(arg);
                if (target) Camera.main.transform.LookAt(target.transform);
                else Console.WriteLine("no object named " + arg);
                break;
            // Ends the loop in Main; the prefs are still saved afterwards.
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + command); break;
        }
        return true;
    }

    /// <summary>
    /// Prints one snapshot: the loaded level and game time, then each non-empty Box and Button text
    /// from Host.Drawn in drawn order, then each non-empty GUIText, then log lines added since the
    /// last snapshot.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("== " + Application.loadedLevelName + " at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
        foreach (Host.GuiItem item in Host.Drawn)
            if ((item.Kind == "Box" || item.Kind == "Button") && item.Text != "") Console.WriteLine("  " + item.Kind + ": " + item.Text.Replace("\n", " | "));
        // Texts come in descending pixelOffset.y. OrderByDescending is stable, so texts with equal
        // offsets keep the order FindObjectsOfType gave.
        foreach (GUIText text in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().OrderByDescending(t => t.pixelOffset.y))
            if (text.text != "") Console.WriteLine("  Text: " + text.text);
        // Only the first line of each log entry is printed.
        foreach (string log in Host.Log.Skip(logShown)) Console.WriteLine("  Log: " + log.Split('\n')[0]);
        logShown = Host.Log.Count;
    }

    // A prefab made once and kept across levels, as an asset is.
    static GameObject Prefab(string name, Action<GameObject> build)
    {
        // The new prefab is stored before build runs. A build action that asks for its own name
        // therefore gets the half-built object and does not recurse, while nested calls for other
        // names, as Star makes for Black Hole, are built and cached first.
        if (!prefabs.TryGetValue(name, out GameObject p))
        {
            prefabs[name] = p = Host.Prefab(name);
            build(p);
        }
        return p;
    }

    /// <summary>
    /// The GUI prefab carries both a GUIText and a GUITexture.
    /// </summary>
    static GameObject Gui(string name) { return Prefab(name, p => { p.AddComponent<GUIText>(); p.AddComponent<GUITexture>(); }); }

    static GameObject Blank(string name) { return Prefab(name, p => { }); }

    /// <summary>
    /// Gives a prefab the parts each body here shares: a tag, a Rigidbody with the given mass, a
    /// SphereCollider with the given radius and a Res holding the given metal. Planet passes 100, 3
    /// and 50.
    /// </summary>
    static void Body(GameObject go, string tag, float mass, float radius, float metal)
    {
        go.tag = tag;
        go.AddComponent<Rigidbody>().mass = mass;
        go.AddComponent<SphereCollider>().radius = radius;
        go.AddComponent<Res>().metal = metal;
    }

    static GameObject Planet(string name)
    {
        return Prefab(name, p =>
        {
            Body(p, "Planet", 100, 3, 50);
            p.AddComponent<Planet>();
            p.AddComponent<Health>();
            p.AddComponent<Gravity>();
            p.AddComponent<Consume>();
        });
    }

    /// <summary>
    /// StarLight is filled with five three-entry arrays that line up by index. Entry 0 is the brown
    /// dwarf at temperature 0, entry 1 the plain name at 4000 and entry 2 the yellow giant at 8000.
    /// </summary>
    static GameObject Star(string name)
    {
        return Prefab(name, p =>
        {
            Body(p, "Star", 5000, 1, 0);
            // The Mesh child holds the renderer that StarLight receives through both its mesh and
            // its corona fields.
            GameObject mesh = new GameObject("Mesh");
            mesh.transform.parent = p.transform;
            p.transform.localScale = Vector3.one * 5;
            p.AddComponent<Health>().maxHealth = 5000;
            p.AddComponent<Light>();
            mesh.AddComponent<Renderer>();
            StarLight light = p.AddComponent<StarLight>();
            light.mesh = mesh;
            light.corona = mesh.renderer;
            light.temperatures = new[] { 0f, 4000f, 8000f };
            light.colors = new[] { new Color(0.4f, 0.1f, 0), new Color(1, 0.3f, 0.1f), new Color(1, 1, 0.6f) };
            light.intensities = new[] { 0.5f, 1f, 2f };
            light.ranges = new[] { 100f, 300f, 600f };
            // The labels are built from the prefab name, so each star name cached in PauseMenu
            // gets its own set, such as "Vega (Yellow Giant)".
            light.names = new[] { name + " (Brown Dwarf)", name, name + " (Yellow Giant)" };
            BlackholeCollapse collapse = p.AddComponent<BlackholeCollapse>();
            // Both collapse results are cached under fixed names, so all stars share one Black
            // Hole and one White Dwarf. PauseMenu asks for Black Hole with the same setup, and
            // whichever call comes first builds it.
            collapse.blackHole = Prefab("Black Hole", b => Body(b, "Star", 1000, 1, 0));
            collapse.whiteDwarf = Prefab("White Dwarf", b => Body(b, "Star", 1000, 0.5f, 0));
        });
    }

    static GameObject Asteroid(string name)
    {
        return Prefab(name, p =>
        {
            Body(p, "Asteroid", 5, 1, 40);
            p.AddComponent<MicroHealth>();
            // Both asteroid kinds refer to the same cached Earth and Dune that BuildSector and
            // PauseMenu use.
            p.AddComponent<AsteroidToPlanet>().planets = new[] { Planet("Earth"), Planet("Dune") };
        });
    }

    /// <summary>
    /// Each call returns the one cached Frigate, so the four ship slots in SL, each empire's ship
    /// list and EmpireGUI all point at a single prefab.
    /// </summary>
    static GameObject Frigate()
    {
        return Prefab("Frigate", p =>
        {
            Body(p, "Ship", 1, 0.5f, 0);
            // Body has just added the Res, so it can be fetched here to set maxMetal to 20.
            p.GetComponent<Res>().maxMetal = 20;
            p.AddComponent<MicroHealth>();
            p.AddComponent<LineRenderer>();
            p.AddComponent<AudioSource>();
            SpaceVehicle ship = p.AddComponent<SpaceVehicle>();
            // An empty array rather than null. The ship's own object is also given as its laser.
            ship.thrusters = new GameObject[0];
            ship.miner = true;
            ship.laser = p;
        });
    }

    static GameObject KongStats()
    {
        return Prefab("KongStats", p =>
        {
            p.tag = "KongStats";
            p.AddComponent<KongStats>().timeInfoGUI = Gui("Time Info");
            SL sl = p.AddComponent<SL>();
            sl.starPrefabs = new[] { Star("Sun") };
            sl.planetPrefabs = new[] { Planet("Earth"), Planet("Dune"), Planet("Pandora"), Planet("Fortuna") };
            // These are four references to the same Frigate prefab, not four different ships.
            sl.shipPrefabs = new[] { Frigate(), Frigate(), Frigate(), Frigate() };
            sl.asteroidPrefabs = new[] { Asteroid("Stony Asteroid"), Asteroid("Metallic Asteroid") };
            sl.nebula = Nebula();
        });
    }

    static GameObject Shipyard()
    {
        return Prefab("Shipyard", p =>
        {
            // Unlike the prefabs built through Body, the shipyard has no Rigidbody and no tag. It
            // carries Planet so that BuildSector can give it an empire.
            p.AddComponent<SphereCollider>().radius = 2;
            p.AddComponent<Res>().metal = 50;
            p.AddComponent<Planet>();
            p.AddComponent<ManufactureShips>();
            p.AddComponent<Hangar>();
        });
    }

    static GameObject Nebula()
    {
        return Prefab("Nebula", p =>
        {
            p.tag = "Nebula";
            p.AddComponent<ParticleSystem>().emissionRate = 20;
            p.AddComponent<Res>().hydrogen = 50;
            p.AddComponent<Rigidbody>();
            p.AddComponent<SphereCollider>().radius = 5;
            Nebula cloud = p.AddComponent<Nebula>();
            // The Nebula script's nebula field points back at its own object.
            cloud.nebula = p;
            cloud.starNumber = 3;
            cloud.gMarks = new[] { 0f, 100f };
            cloud.colors = new[] { new Color(0.8f, 0.2f, 0.5f), new Color(0.2f, 0.4f, 1) };
        });
    }

    static GameObject Turret()
    {
        return Prefab("Turret", p =>
        {
            p.AddComponent<SphereCollider>();
            GameObject cannon = new GameObject("Cannon");
            cannon.transform.parent = p.transform;
            Turret turret = p.AddComponent<Turret>();
            turret.cannons = new[] { cannon };
            turret.plasmaBolt = PlasmaBolt();
        });
    }

    static GameObject PlasmaBolt() { return Prefab("Plasma Bolt", p => { p.AddComponent<Rigidbody>(); p.AddComponent<SphereCollider>().radius = 0.2f; }); }

    /// <summary>
    /// The camera stays inactive while Menu is added and its kongStats, gjStats and credits are
    /// filled, and becomes active only at the end.
    /// </summary>
    static void BuildMenu()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        Menu menu = cam.AddComponent<Menu>();
        menu.kongStats = KongStats();
        menu.gjStats = Blank("GJStats");
        menu.credits = Prefab("Credits", p =>
        {
            SWarsText roll = p.AddComponent<SWarsText>();
            roll.textObj = Prefab("Credit Line", l => l.AddComponent<TextMesh>()).GetComponent<TextMesh>();
            roll.strings = new[] { "Credits", "Scripts: the game's authors", "Engine: a stand-in" };
            roll.offset = new Vector3(0, -2, 0);
            roll.actionGUI = Gui("Press Any Key");
        });
        cam.SetActive(true);
    }

    /// <summary>
    /// Both sectors get the empires Unaligned and Red (only Red is war-hungry), a shipyard owned by
    /// Red, a reticle and the fully equipped camera. With bodies, Earth (owned by Red), a Stony
    /// Asteroid and the Sun are placed; without, a Loader object with LoadOnLevelLoad is added
    /// instead.
    /// </summary>
    static void BuildSector(bool withBodies)
    {
        foreach (string name in new[] { "Unaligned", "Red" })
        {
            // Red is later found with GameObject.Find by this name, so empire names must stay
            // unique in the scene.
            Empire empire = new GameObject(name) { tag = "Empire" }.AddComponent<Empire>();
            empire.ships = new[] { Frigate() };
            empire.warHungry = name == "Red";
        }
        // Red now exists, so it can be looked up. The shipyard becomes its child, and the
        // shipyard's Planet.empire is set to that same transform.
        GameObject shipyard = Place(Shipyard(), new Vector3(20, -10, 60));
        shipyard.transform.parent = GameObject.Find("Red").transform;
        shipyard.GetComponent<Planet>().empire = shipyard.transform.parent;
        GameObject reticle = new GameObject("Reticle") { tag = "Reticle" };
        reticle.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 16, 16);
        reticle.AddComponent<Target>();
        if (withBodies)
        {
            GameObject earth = Place(Planet("Earth"), new Vector3(0, -10, 60));
            earth.GetComponent<Planet>().empire = GameObject.Find("Red").transform;
            Place(Asteroid("Stony Asteroid"), new Vector3(8, 0, 30));
            Place(Star("Sun"), new Vector3(0, 50, 300));
        }
        else new GameObject("Loader").AddComponent<LoadOnLevelLoad>();

        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        // As in BuildMenu, the camera stays inactive until every script on it and every power
        // child has been added and wired.
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        cam.AddComponent<ImageEffectSet>();
        cam.AddComponent<Bloom>();
        cam.AddComponent<CameraMotionBlur>();
        cam.AddComponent<ColorCorrectionLut>();
        cam.AddComponent<Vignetting>();
        cam.AddComponent<AntialiasingAsPostEffect>();
        cam.AddComponent<CameraFly>();
        cam.AddComponent<Zoom>();
        cam.AddComponent<MenuManager>();
        PauseMenu pause = cam.AddComponent<PauseMenu>();
        pause.blackHole = Prefab("Black Hole", b => Body(b, "Star", 1000, 1, 0));
        // Select calls Planet once per name, so each name becomes its own cached prefab. Earth and
        // Dune are the same objects the asteroids point at.
        pause.planet = new[] { "Earth", "Dune", "Pandora", "Fortuna", "New Earth" }.Select(Planet).ToArray();
        pause.star = new[] { "Sun", "Sirius", "Betelgeuse", "Vega" }.Select(Star).ToArray();
        pause.comet = Asteroid("Comet");
        pause.asteroidField = Prefab("Asteroid Field", p =>
        {
            ObjectGenerator field = p.AddComponent<ObjectGenerator>();
            field.objects = new[] { Asteroid("Stony Asteroid") };
            field.offset1 = new Vector3(-40, -20, 30);
            field.offset2 = new Vector3(40, 20, 90);
        });
        pause.nebula = Nebula();
        pause.turret = Turret();
        pause.shipyard = Shipyard();
        pause.reticles = new[] { new Texture(), new Texture() };
        NotificationManager notes = cam.AddComponent<NotificationManager>();
        notes.messageObj = Prefab("Message", p => { p.AddComponent<GUIText>(); p.AddComponent<NotificationText>(); });
        notes.newsObj = Gui("News");
        cam.AddComponent<GodLevel>().glGUI = Gui("God Level");
        cam.AddComponent<TargetInfoDisplay>();
        cam.AddComponent<EmpireGUI>().frigates = new[] { Frigate() };
        cam.AddComponent<StarMaker>().star = Star("Sun");
        GPSwaper swaper = cam.AddComponent<GPSwaper>();
        // Each power gets its own child of the camera through Power. The lists hold 3 editors, 3
        // weapons, 7 physics powers and 1 spawner.
        swaper.editors = new[] { Power<MassMod>(cam), Power<Resizer>(cam), Power<HealthMod>(cam) };
        swaper.weapons = new[] { Power<Laser>(cam), Power<PlasmaBolt>(cam), Power<MissileLaunch>(cam) };
        swaper.physics = new[] { Power<Freeze>(cam), Power<Grab>(cam), Power<Push>(cam), Power<Pull>(cam), Power<Remover>(cam), Power<Orbit>(cam), Power<Portal>(cam) };
        swaper.spawns = new[] { Power<ObjectSpawner>(cam) };
        // Activated only after all children and fields are in place.
        cam.SetActive(true);
    }

    /// <summary>
    /// Copies the prefab into the scene with no rotation and renames the copy to the prefab's name,
    /// so GameObject.Find and aim can find it by that name.
    /// </summary>
    static GameObject Place(GameObject prefab, Vector3 position)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
        go.name = prefab.name;
        return go;
    }

    // A god power on its own child of the camera, with the beam, sound and prefabs it uses.
    static GameObject Power<T>(GameObject cam) where T : Component
    {
        // The child is named after the component type, such as MassMod. Every power gets a
        // LineRenderer and an AudioSource whether or not its script uses them.
        GameObject holder = new GameObject(typeof(T).Name);
        holder.transform.parent = cam.transform;
        holder.AddComponent<LineRenderer>();
        holder.AddComponent<AudioSource>();
        Component power = holder.AddComponent<T>();
        GameObject hit = Blank("Hit");
        // Only some power types declare laserHit or modHit, so the fields are set by reflection.
        // GetField finds public fields, and for a type without the field it gives null, which ?.
        // skips.
        foreach (string field in new[] { "laserHit", "modHit" })
            typeof(T).GetField(field)?.SetValue(power, hit);
        // A single cached pivot that rotates about the up axis, shared by Orbit and Portal through
        // their orbit fields.
        GameObject pivot = Prefab("Orbit Pivot", p => p.AddComponent<RotateAroundAxis>().axis = Vector3.up);
        if (power is Orbit orbit) orbit.orbit = pivot;
        if (power is Portal portal) portal.orbit = pivot;
        // The PlasmaBolt power and the Turret share the one cached Plasma Bolt prefab.
        if (power is PlasmaBolt gun) gun.plasmaBolt = PlasmaBolt();
        // MissileLaunch also takes its projectile through a field named plasmaBolt. Here that is a
        // Homing Missile with explOnCol set and a non-looping particle explosion lasting 0.1
        // seconds.
        if (power is MissileLaunch launcher) launcher.plasmaBolt = Prefab("Homing Missile", p =>
        {
            p.AddComponent<Rigidbody>();
            p.AddComponent<SphereCollider>().radius = 0.3f;
            HomingMissile missile = p.AddComponent<HomingMissile>();
            missile.explOnCol = true;
            missile.explosion = Prefab("Missile Explosion", e =>
            {
                ParticleSystem sparks = e.AddComponent<ParticleSystem>();
                sparks.loop = false;
                sparks.duration = 0.1f;
                e.AddComponent<Explosion1>();
            });
        });
        // The spawner's object list holds only the Stony Asteroid prefab.
        if (power is ObjectSpawner spawner) spawner.objects = new[] { Asteroid("Stony Asteroid") };
        return holder;
    }
}
