/*
 * Runs the Example program's Main in-process with scripted console input and checks both the text
 * it writes and the engine state it leaves behind. Play swaps the console streams around a single
 * Main call, and each test first deletes sandbox.prefs. The second test plays Session, inspects
 * the live scene through engine lookups, then calls Play again to load what the session saved and
 * checks the restored objects.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ExampleTests
{
    /// <summary>
    /// The input lines reach Main as its standard input, and everything Main writes comes back as
    /// the result. The finally block puts the original console streams back even when Main throws,
    /// so later tests still write to the runner's console.
    /// </summary>
    static string Play(string input)
    {
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        try
        {
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            // Main is looked up as a static non-public method and invoked with no arguments, so it
            // must take none. An exception thrown inside it arrives wrapped in a
            // TargetInvocationException.
            Assembly.Load("Example").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    [Fact]
    public void TheExamplePlaysItsBuiltInScript()
    {
        // Starts without a file a previous run may have written; File.Delete does nothing when the
        // file is missing.
        File.Delete("sandbox.prefs");
        string first = Play("");
        foreach (string shown in new[] { "Box: Welcome to ", "== Empty Sector", "Box: Weapons | GodPower: Laser", "Box: Game Is Paused", "Log: Game Saved", "Text: A Black Hole Was Spawned." })
            Assert.Contains(shown, first);
    }

    // Flies, scrolls the powers, edits Earth's health, fires missiles, spawns three nebulae, a
    // fifth planet, a shipyard and a turret, puts the planet in orbit with Portal, widens the
    // turret's range by typing, and saves.
    static readonly string[] Session =
    {
        "frames 5", "press Space", "frames 3", "click Level Select", "frames 1", "click Empty Sector",
        "frames 280", "press Boost", "axis Vertical 1", "hold Zoom", "frames 25", "axis Vertical 0",
        "release Zoom", "press Editors", "axis Mouse ScrollWheel -2", "frames 2", "axis Mouse ScrollWheel 0",
        "aim Earth", "hold mouse0", "frames 20", "release mouse0", "press TargetInfo", "frames 1",
        "type 2 500", "slider 2 1", "frames 1", "press TargetInfo", "press Weapons",
        "axis Mouse ScrollWheel -2", "frames 3", "axis Mouse ScrollWheel 0", "aim Stony Asteroid",
        "hold GodPower", "frames 30", "release GodPower", "press Tab", "frames 1", "click Spawn Menu",
        "frames 1", "click Spawn Nebula", "frames 1", "click Spawn Nebula", "frames 1", "click Spawn Nebula",
        "frames 1", "aim Red", "click Planet Selection", "frames 1", "click Spawn New Earth", "frames 1",
        "click Back to Spawn Menu", "frames 1", "press Tab", "frames 3", "aim Sun", "press Tab", "frames 1",
        "click Spawn Menu", "frames 1", "click Spawn Shipyard", "frames 1", "press Tab", "press Physics",
        "axis Mouse ScrollWheel -2", "frames 8", "axis Mouse ScrollWheel 0", "aim New Earth",
        "press GodPower", "frames 2", "aim Earth", "press GodPower", "frames 2", "press Tab", "frames 1",
        "click Spawn Menu", "frames 1", "click Turret (Buggy)", "frames 1", "press Tab", "frames 3",
        "aim Turret", "press TargetInfo", "frames 1", "type 0 75", "frames 1", "press TargetInfo",
        "frames 100", "press Tab", "frames 1", "click Save", "frames 1", "quit",
    };

    [Fact]
    public void TheExampleFliesUsesEveryPowerSpawnsAndLoadGameBringsItAllBack()
    {
        // Starting without the file also means the later Load Game can only read what this session
        // saved.
        File.Delete("sandbox.prefs");
        string played = Play(string.Join("\n", Session) + "\n");
        foreach (string shown in new[] { "Box: Editors | GodPower: HealthMod", "Health: 100/110", "Health: 100/500", "Box: Weapons | GodPower: MissileLaunch", "Box: Physics | GodPower: Portal", "Text: A New Star Was Born!", "Log: Game Saved" })
            Assert.Contains(shown, played);
        // The one expected missing-receiver message is cut out first, so any other message naming
        // a method with no receiver fails the test.
        Assert.DoesNotContain("has no receiver", played.Replace("SyncHealth has no receiver", ""));
        // These checks read the shared engine state as the first Play left it, so they have to
        // stay ahead of the second Play, which runs the program again over that same state.
        Assert.True(Camera.main.transform.position.z > 1);
        Assert.True(Camera.main.GetComponent<Bloom>().enabled);
        Assert.Equal(2, GameObject.Find("Sun").light.intensity);
        Assert.Equal("Earth", GameObject.Find("New Earth").transform.parent.parent.name);
        Assert.NotNull(GameObject.Find("God's Homing Missile"));
        Assert.NotNull(GameObject.Find("Plasma Bolt"));
        Assert.Equal(75, GameObject.Find("Turret").GetComponent<Turret>().attackDist);
        // Single throws unless exactly one Hangar has no parent, so this also checks that there is
        // a single top-level hangar.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(Hangar)).Cast<Hangar>().Single(h => h.transform.parent == null).ships);

        // Opens the saved game from the title screen, then aims at Earth for one frame so its
        // distance box is drawn.
        string loaded = Play("frames 5\npress Space\nframes 3\nclick Load Game\nframes 10\naim Earth\nframes 1\nquit\n");
        Assert.Contains("== Loaded Level", loaded);
        Assert.Contains("Box: Earth | Distance:", loaded);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Star").Length);
        GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");
        Assert.Equal(2, planets.Length);
        Assert.All(planets, p => Assert.True(p.GetComponent<Gravity>() && p.GetComponent<Consume>()));
        GameObject[] ships = GameObject.FindGameObjectsWithTag("Ship");
        Assert.Equal(2, ships.Length);
        // Every loaded ship's home must be a direct child of the object named Red.
        Assert.All(ships, s => Assert.Same(GameObject.Find("Red").transform, s.GetComponent<SpaceVehicle>().home.transform.parent));
    }
}
