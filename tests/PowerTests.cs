/*
 * Each god power is run through simulated frames and button input against a target body. The
 * checks cover the effect on that body, the counters written to PlayerPrefs and the
 * Game.Experience total. Power<T> must run first in every test, because it calls Game.Sector(),
 * keeps the returned camera in cam and loads the "Hit" prefab into hitEffect, which the test then
 * hands to the power. Targets sit ahead of the camera on +z. HoldFor wraps a press, a run of
 * frames, a release and one more frame. Ranges are used wherever the result builds up frame by
 * frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerTests
{
    /// <summary>
    /// Filled by Power&lt;T&gt; from Game.Sector(). Tests rotate it to swing the power's aim, so it
    /// may only be read after Power&lt;T&gt; has run.
    /// </summary>
    GameObject cam;
    /// <summary>
    /// Prefab loaded in Power&lt;T&gt;. Tests give it to the power's laserHit or modHit field
    /// before the first frame runs.
    /// </summary>
    GameObject hitEffect;

    // A god power on its own object under the main camera, which looks down +z.
    T Power<T>() where T : Component
    {
        // Some tests call Power<T> a second time to switch powers, which also replaces cam with
        // whatever Game.Sector() returns at that point.
        cam = Game.Sector();
        GameObject holder = new GameObject(typeof(T).Name);
        holder.transform.parent = cam.transform;
        // The line renderer and audio source are added before T, so they already exist when T is
        // attached. Tests read the beam and audio.plays from them.
        holder.AddComponent<LineRenderer>();
        holder.AddComponent<AudioSource>();
        hitEffect = Host.Prefab("Hit");
        return holder.AddComponent<T>();
    }

    /// <summary>
    /// By default this is a mass-10 body at z 20, on the camera's view axis. Passing z: -20 starts
    /// it behind the camera instead.
    /// </summary>
    static GameObject Target(float mass = 10, float z = 20) { return World.Body("Rock", "Asteroid", new Vector3(0, 0, z), 1, mass); }

    /// <summary>
    /// The extra frame after Release lets the power see the button go up, so checks made after
    /// HoldFor see the released state.
    /// </summary>
    static void HoldFor(string button, int frames)
    {
        Host.Hold(button);
        Host.Frames(frames);
        Host.Release(button);
        Host.Frame();
    }

    /// <summary>
    /// Per PlayerPrefs.GetInt, a counter that was never written reads 0.
    /// </summary>
    static int Used(string kind) { return PlayerPrefs.GetInt(kind); }

    [Fact]
    public void J21_LaserDamagesPerSecondDrawsTheBeamAndCountsAPress()
    {
        Laser laser = Power<Laser>();
        laser.laserHit = hitEffect;
        Health health = Target().AddComponent<Health>();
        health.maxHealth = 1000;
        // One frame runs before input so the power and the target are set up before the button
        // goes down.
        Host.Frame();
        Host.Hold("GodPower");
        Host.Frames(51);
        LineRenderer beam = laser.GetComponent<LineRenderer>();
        Assert.True(beam.enabled);
        // The beam's far end must land about one unit short of the target's centre at z 20.
        World.Near(new Vector3(0, 0, 19), beam.GetPosition(1));
        // Holding for 51 frames must start the sound once, not once per frame.
        Assert.Equal(1, laser.audio.plays);
        // About 225 health must be gone after 51 held frames, within 5 either way.
        Assert.InRange(health.curHealth, 1000 - 225 - 5, 1000 - 225 + 5);
        Host.Release("GodPower");
        Host.Frame();
        Assert.False(beam.enabled);
        // The whole hold counts once in WeaponsUsed and gives 5 experience, however many frames it
        // lasted.
        Assert.Equal(1, Used("WeaponsUsed"));
        Assert.Equal(5, Game.Experience);
    }

    [Fact]
    public void J22_HealthModRaisesAndLowersMaxHealth()
    {
        Power<HealthMod>().modHit = hitEffect;
        GameObject rock = Target();
        Health health = rock.AddComponent<Health>();
        Host.Frame();
        // 50 frames of the left button bring maxHealth to about 125. The 100 frames of the right
        // button that follow bring it to about 75.
        HoldFor("mouse0", 50);
        Assert.InRange(health.maxHealth, 124, 126);
        HoldFor("mouse1", 100);
        Assert.InRange(health.maxHealth, 74, 76);
        // Each hold counts once, and the two holds give 10 experience, 5 apiece.
        Assert.Equal(2, Used("EditorsUsed"));
        Assert.Equal(10, Game.Experience);

        Object.Destroy(health);
        // A MicroHealth starting at 1.2 must end at exactly 0.1 after 5 frames of lowering, so
        // lowering stops at 0.1 instead of going below it.
        MicroHealth chunk = rock.AddComponent<MicroHealth>();
        chunk.maxHealth = 1.2f;
        Host.Frame();
        HoldFor("mouse1", 5);
        Assert.Equal(0.1f, chunk.maxHealth);
    }

    [Fact]
    public void J23_MassModAddsAndRemovesMassAboveTheFloor()
    {
        Power<MassMod>().modHit = hitEffect;
        Rigidbody rock = Target(5).rigidbody;
        Host.Frame();
        // Starting from mass 5, 25 frames of adding give about 80, roughly 3 per frame, within 4
        // either way.
        HoldFor("mouse0", 25);
        Assert.InRange(rock.mass, 5 + 75 - 4, 5 + 75 + 4);
        rock.mass = 5;
        // After resetting to 5, 10 frames of removing must stop at exactly 2, the lowest mass the
        // power leaves.
        HoldFor("mouse1", 10);
        Assert.Equal(2, rock.mass, 3);
        Assert.Equal(2, Used("EditorsUsed"));
    }

    [Fact]
    public void J24_ResizerGrowsAndShrinksWithinItsBounds()
    {
        Power<Resizer>().modHit = hitEffect;
        Transform rock = Target().transform;
        Host.Frame();
        // 25 frames of growing take scale x from 1 to about 1.28.
        HoldFor("mouse0", 25);
        Assert.InRange(rock.localScale.x, 1.27f, 1.29f);
        // Growing a further 200 frames must level off. A magnitude of 2.7 to 2.75 means about 1.56
        // to 1.59 per axis when the scale is uniform, since the magnitude of a uniform scale is √3
        // times one axis.
        HoldFor("mouse0", 200);
        Assert.InRange(rock.localScale.magnitude, 2.7f, 2.75f);
        // 800 frames of shrinking end at a magnitude of 0.2 to 0.21, about 0.115 to 0.121 per axis
        // if uniform. The count of 3 shows each of the three holds counted once.
        HoldFor("mouse1", 800);
        Assert.InRange(rock.localScale.magnitude, 0.2f, 0.21f);
        Assert.Equal(3, Used("EditorsUsed"));
    }

    [Fact]
    public void J25_FreezeStopsTheTargetAndTakesItOutOfOrbit()
    {
        Freeze freeze = Power<Freeze>();
        freeze.laserHit = hitEffect;
        GameObject pivot = new GameObject("Orbit");
        pivot.AddComponent<RotateAroundAxis>();
        GameObject rock = Target();
        rock.transform.parent = pivot.transform;
        // The body is given both linear and angular motion and is parented to a rotating pivot, so
        // all three effects of the freeze can be seen.
        rock.rigidbody.velocity = new Vector3(3, 0, 0);
        rock.rigidbody.angularVelocity = Vector3.one;
        Host.Frame();
        // Two frames of holding must zero both velocities, detach the body and destroy its pivot,
        // and count once in PhysicsUsed.
        HoldFor("GodPower", 2);
        Assert.Equal(1, freeze.audio.plays);
        Assert.Equal(Vector3.zero, rock.rigidbody.velocity);
        Assert.Equal(Vector3.zero, rock.rigidbody.angularVelocity);
        Assert.Null(rock.transform.parent);
        // A destroyed Unity object compares equal to null through Unity's overloaded ==, although
        // the C# reference itself is not cleared.
        Assert.True(pivot == null);
        Assert.Equal(1, Used("PhysicsUsed"));
    }

    [Fact]
    public void J26_GrabHoldsTheTargetAlongTheViewUntilRelease()
    {
        Power<Grab>().laserHit = hitEffect;
        GameObject rock = Target();
        Host.Frame();
        Host.Hold("GodPower");
        Host.Frame();
        World.Near(new Vector3(0, 0, 20), rock.transform.position);
        // Turning the camera 90° about y points its view along +x. The held body must follow to
        // about (19, 0, 1), staying on the new line of sight rather than where it was.
        cam.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Frame();
        World.Near(new Vector3(19, 0, 1), rock.transform.position);
        Host.Release("GodPower");
        Host.Frame();
        // Once released, the body must stay where it was dropped when the camera turns back.
        cam.transform.rotation = Quaternion.identity;
        Host.Frame();
        World.Near(new Vector3(19, 0, 1), rock.transform.position);
        Assert.Equal(1, Used("PhysicsUsed"));
    }

    [Fact]
    public void J26_ABodySweptIntoTheHeldBeamIsLetGoOnRelease()
    {
        Power<Grab>().laserHit = hitEffect;
        // Starting behind the camera means the body is not under the beam when the hold begins.
        GameObject rock = Target(z: -20);
        Host.Hold("GodPower");
        Host.Frame();
        // Turning 180° sweeps the held beam onto the body, which must then be kinematic.
        cam.transform.rotation = Quaternion.Euler(0, 180, 0);
        Host.Frame();
        Assert.True(rock.rigidbody.isKinematic);
        // Releasing must give the body back to physics, so a force applied afterwards lifts it
        // within 5 frames.
        Host.Release("GodPower");
        Host.Frame();
        Assert.False(rock.rigidbody.isKinematic);
        rock.rigidbody.AddForce(new Vector3(0, 100, 0));
        Host.Frames(5);
        Assert.True(rock.transform.position.y > 0);
    }

    [Fact]
    public void J27_PushAndPullMoveBodiesAlikeWhateverTheirMass()
    {
        Power<Push>();
        Rigidbody heavy = Target(40).rigidbody;
        Host.Frame();
        // 50 frames of pushing give the mass-40 body about +15 on z. Pull then gives a mass-0.5
        // body about -15, so the speed change does not scale with mass.
        HoldFor("GodPower", 50);
        Assert.InRange(heavy.velocity.z, 14, 16);

        Power<Pull>();
        Rigidbody light = Target(0.5f).rigidbody;
        Host.Frame();
        HoldFor("GodPower", 50);
        Assert.InRange(light.velocity.z, -16, -14);
        // PhysicsUsed reads 1 after both the push and the pull holds.
        Assert.Equal(1, Used("PhysicsUsed"));
        // With no object tagged KongStats left, a one-frame hold must still run, and the
        // experience total read afterwards is 10.
        Object.Destroy(GameObject.FindWithTag("KongStats"));
        Host.Frame();
        HoldFor("GodPower", 1);
        Assert.Equal(10, Game.Experience);
    }

    [Fact]
    public void J28_RemoverDeletesTheTargetAndItsHealthBar()
    {
        Power<Remover>().laserHit = hitEffect;
        GameObject rock = Target();
        Health health = rock.AddComponent<Health>();
        health.healthGUI = World.GuiPrefab("HealthBar");
        Host.Frame();
        // hb is read only after a frame has run, so the health component has had a chance to
        // create its bar.
        GameObject bar = health.hb;
        Host.Press("GodPower");
        Host.Frame();
        // One press must destroy both the body and its bar, and award 5 experience.
        Assert.True(rock == null && bar == null);
        Assert.Equal(5, Game.Experience);
    }

    static GameObject OrbitPivot()
    {
        // The pivot rotates about world up. Orbit and Portal are given it as their orbit object.
        GameObject pivot = Host.Prefab("OrbitPar");
        pivot.AddComponent<RotateAroundAxis>().axis = Vector3.up;
        return pivot;
    }

    void ClickOn(GameObject body)
    {
        // The camera is aimed at the body so the press lands on it. The two frames let the press
        // and its effect complete.
        cam.transform.LookAt(body.transform);
        Host.Press("GodPower");
        Host.Frames(2);
    }

    [Fact]
    public void J29_OrbitAndPortalCircleABodyAroundACentreAndUndo()
    {
        Power<Orbit>().orbit = OrbitPivot();
        GameObject moon = World.Body("Moon", "Planet", new Vector3(10, 0, 30));
        GameObject centre = World.Body("Earth", "Planet", new Vector3(0, 0, 30));
        Host.Frame();
        // The first click picks the body and the second picks the centre. The moon then sits under
        // a pivot that is itself parented to the centre.
        ClickOn(moon);
        ClickOn(centre);
        Transform pivot = moon.transform.parent;
        Assert.Same(centre.transform, pivot.parent);
        Host.Frames(25);
        // After 25 frames the moon must have moved more than 1 unit from its start while staying
        // 10 units from the centre, which is its starting separation.
        Assert.Equal(10, Vector3.Distance(moon.transform.position, centre.transform.position), 3);
        Assert.True(Vector3.Distance(moon.transform.position, new Vector3(10, 0, 30)) > 1);
        // Clicking the orbiting moon again must unparent it and destroy its pivot. Experience
        // reads 8 at this point.
        ClickOn(moon);
        Assert.Null(moon.transform.parent);
        Assert.True(pivot == null);
        Assert.Equal(8, Game.Experience);
        // With the KongStats object gone, the moon is orbited again and experience rises by 8 to
        // 16.
        Object.Destroy(GameObject.FindWithTag("KongStats"));
        ClickOn(moon);
        ClickOn(centre);
        Assert.Same(centre.transform, moon.transform.parent.parent);
        Assert.Equal(16, Game.Experience);

        // Portal gets the same set-up and orbit checks, using new bodies.
        Power<Portal>().orbit = OrbitPivot();
        moon = World.Body("Moon", "Planet", new Vector3(10, 0, 30));
        centre = World.Body("Earth", "Planet", new Vector3(0, 0, 30));
        Host.Frame();
        ClickOn(moon);
        ClickOn(centre);
        pivot = moon.transform.parent;
        Assert.Same(centre.transform, pivot.parent);
        Host.Frames(25);
        Assert.Equal(10, Vector3.Distance(moon.transform.position, centre.transform.position), 3);
        // With Portal, two clicks in a row on the orbiting moon undo its orbit.
        ClickOn(moon);
        ClickOn(moon);
        Assert.Null(moon.transform.parent);
        Assert.True(pivot == null);
        // Two more clicks on the moon, which now has no parent, must leave it unparented and leave
        // no RotateAroundAxis anywhere.
        ClickOn(moon);
        ClickOn(moon);
        Assert.Null(moon.transform.parent);
        Assert.Empty(Object.FindObjectsOfType(typeof(RotateAroundAxis)));
        // The clicks go centre, yard, centre, moon. The yard, which already has a parent, must
        // keep it, the moon must end up orbiting the centre, and no exception may be logged.
        ClickOn(centre);
        GameObject fleet = new GameObject("Fleet"), yard = World.Body("Yard", "Planet", new Vector3(0, 8, 30));
        yard.transform.parent = fleet.transform;
        ClickOn(yard);
        ClickOn(centre);
        ClickOn(moon);
        Assert.Same(fleet.transform, yard.transform.parent);
        Assert.Same(centre.transform, moon.transform.parent.parent);
        Assert.False(World.Logged("Exception"));
    }

    [Fact]
    public void J30_PlasmaBoltsAndHomingMissilesFireAtTheLevelRate()
    {
        PlasmaBolt gun = Power<PlasmaBolt>();
        gun.plasmaBolt = Host.Prefab("Bolt");
        gun.plasmaBolt.AddComponent<Rigidbody>();
        // GL is written to PlayerPrefs before the first frame; it is the level value the powers
        // read. At GL 3, 50 held frames must fire 9 or 10 bolts.
        PlayerPrefs.SetInt("GL", 3);
        Host.Frame();
        HoldFor("GodPower", 50);
        // Every Rigidbody in the scene is gathered and each one is treated as a fired bolt.
        GameObject[] bolts = Object.FindObjectsOfType(typeof(Rigidbody)).Select(r => ((Rigidbody)r).gameObject).ToArray();
        Assert.InRange(bolts.Length, 9, 10);
        Assert.All(bolts, b => Assert.Equal("God's Bolt", b.name));
        // Bolts travel along the camera's +z view at about 80.
        World.Near(new Vector3(0, 0, 80), bolts[0].rigidbody.velocity);

        MissileLaunch launcher = Power<MissileLaunch>();
        // TargetInfoDisplay is placed on the camera before the first frame. The rock at z 200 is
        // the only body ahead.
        cam.AddComponent<TargetInfoDisplay>();
        GameObject missile = Host.Prefab("Missile");
        missile.AddComponent<Rigidbody>();
        missile.AddComponent<HomingMissile>().explosion = Host.Prefab("Boom");
        launcher.plasmaBolt = missile;
        GameObject rock = World.Body("Rock", "Asteroid", new Vector3(0, 0, 200), 5);
        PlayerPrefs.SetInt("GL", 4);
        Host.Frame();
        HoldFor("GodPower", 50);
        HomingMissile[] fired = Object.FindObjectsOfType(typeof(HomingMissile)).Cast<HomingMissile>().ToArray();
        Assert.InRange(fired.Length, 9, 10);
        Assert.All(fired, m => Assert.Same(rock, m.target));
        // WeaponsUsed equals the number of missiles, so each launch counts, unlike the single
        // count for a held laser.
        Assert.Equal(fired.Length, Used("WeaponsUsed"));
    }

    [Fact]
    public void J31_ObjectSpawnerThrowsObjectsSharingOneVariance()
    {
        ObjectSpawner spawner = Power<ObjectSpawner>();
        GameObject rock = Host.Prefab("Rock");
        rock.AddComponent<Rigidbody>().mass = 10;
        rock.AddComponent<Res>().metal = 20;
        spawner.objects = new[] { rock };
        PlayerPrefs.SetInt("GL", 3);
        Host.Frame();
        // At GL 3, 25 held frames must throw 5 or 6 copies of the rock.
        HoldFor("GodPower", 25);
        Res[] thrown = Object.FindObjectsOfType(typeof(Res)).Cast<Res>().ToArray();
        Assert.InRange(thrown.Length, 5, 6);
        foreach (Res r in thrown)
        {
            // Each copy's scale x is its variance factor. It must fall between 0.75 and 1.25, and
            // mass and metal are scaled by the same factor.
            float factor = r.transform.localScale.x;
            Assert.InRange(factor, 0.75f, 1.25f);
            Assert.Equal(10 * factor, r.rigidbody.mass, 3);
            Assert.Equal(20 * factor, r.metal, 3);
            // Speed is 80 divided by the scaled mass. For example, factor 0.8 gives mass 8, metal
            // 16 and speed 10.
            Assert.Equal(80 / r.rigidbody.mass, r.rigidbody.velocity.magnitude, 2);
        }
        Assert.Equal(thrown.Length, Used("SpawnsUsed"));
    }

    [Fact]
    public void PowersReadTheLevelFromPrefsAndDoNothingWhilePaused()
    {
        Laser laser = Power<Laser>();
        laser.laserHit = hitEffect;
        Health health = Target().AddComponent<Health>();
        health.maxHealth = 1000;
        // At GL 4, about 300 health is lost after 51 frames, within 7 either way. That is four
        // thirds of the 225 expected at the same frame count in the first laser check.
        PlayerPrefs.SetInt("GL", 4);
        Host.Frame();
        Host.Hold("GodPower");
        Host.Frames(51);
        Assert.InRange(health.curHealth, 1000 - 300 - 7, 1000 - 300 + 7);

        // With timeScale at 0, 20 more frames with the button still held must change neither
        // health nor WeaponsUsed.
        Time.timeScale = 0;
        float before = health.curHealth;
        Host.Frames(20);
        Assert.Equal(before, health.curHealth);
        Assert.Equal(1, Used("WeaponsUsed"));

        MassMod mass = Power<MassMod>();
        mass.modHit = hitEffect;
        Rigidbody rock = Target(5).rigidbody;
        // When paused before the hold starts, a 20-frame hold leaves the mass at 5 and never turns
        // the beam on.
        Time.timeScale = 0;
        HoldFor("mouse0", 20);
        Assert.Equal(5, rock.mass);
        Assert.False(mass.GetComponent<LineRenderer>().enabled);
    }
}
