/*
 * Bodies are built with World.Body and advanced through Host frames, then the resulting physics,
 * components, names and Game.Notes() entries are checked. The behaviours covered are gravity,
 * merging, planet and star formation, stellar collapse, nebulae, star lighting, health,
 * explosions, empires, ships, weapons and movement helpers. Destroyed objects are detected through
 * Unity's overloaded ==, and private ship fields are read by name through Peek.Field. Shared
 * builders produce empires, ships, stars, remnants, nebula clouds, chunked planets and explosion
 * prefabs. Each Run.Until wait is asserted true, so its condition must be met within the given
 * frame count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UniverseTests
{
    /// <summary>
    /// Gathers every loaded active component of type T through FindObjectsOfType and casts the
    /// results to T.
    /// </summary>
    static T[] All<T>() where T : Component { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

    static Empire NewEmpire(string name, bool warHungry = false)
    {
        // The Empire tag is set in the object initializer, before the component is added.
        Empire e = new GameObject(name) { tag = "Empire" }.AddComponent<Empire>();
        e.warHungry = warHungry;
        // ships gets a single empty slot, which the shipyard test fills with its frigate prefab.
        e.ships = new GameObject[1];
        return e;
    }

    [Fact]
    public void J32_GravityPullsBodiesInRangeTogether()
    {
        // The same checks run for each of the three gravity components, with World.Camera() called
        // at the start of each pass.
        foreach (System.Type kind in new[] { typeof(Gravity), typeof(Gravity1), typeof(ApplyGravity) })
        {
            World.Camera();
            // A and B, 8 apart on x and of equal mass 125, must each be pulled toward the other
            // within 10 frames.
            GameObject a = World.Body("A", "Planet", new Vector3(0, 0, 0), 1, 125);
            GameObject b = World.Body("B", "Planet", new Vector3(8, 0, 0), 1, 125);
            // Far, 200 units up, must still have zero velocity after 10 frames, so it lies outside
            // the reach of all three components.
            GameObject far = World.Body("Far", "Planet", new Vector3(0, 200, 0), 1, 125);
            foreach (GameObject g in new[] { a, b, far }) g.AddComponent(kind);
            Host.Frames(10);
            Assert.True(a.rigidbody.velocity.x > 0, kind.Name);
            Assert.True(b.rigidbody.velocity.x < 0, kind.Name);
            Assert.Equal(Vector3.zero, far.rigidbody.velocity);
        }
        // A Gravity1 body put to sleep must not pull Near, which has no gravity component of its
        // own.
        World.Camera();
        GameObject sleeper = World.Body("Sleeper", "Planet", Vector3.zero, 1, 125);
        sleeper.AddComponent<Gravity1>();
        sleeper.rigidbody.Sleep();
        GameObject near = World.Body("Near", "Planet", new Vector3(8, 0, 0), 1, 125);
        Host.Frames(10);
        Assert.Equal(Vector3.zero, near.rigidbody.velocity);
    }

    [Fact]
    public void J33_AHeavierBodyAbsorbsALighterOneItTouches()
    {
        Game.Sector();
        GameObject big = World.Body("Big", "Planet", Vector3.zero, 1, 20);
        big.AddComponent<Consume>();
        big.AddComponent<Res>().metal = 10;
        Health health = big.AddComponent<Health>();
        GameObject small = World.Body("Small", "Asteroid", new Vector3(5, 0, 0), 1, 10);
        small.AddComponent<Consume>();
        small.AddComponent<Res>().metal = 5;
        small.AddComponent<MicroHealth>();
        Host.Frame();
        // Big's current health is set to 50 before the merge.
        health.curHealth = 50;
        // Moving Small to x 1.5 brings the two bodies into contact.
        small.transform.position = new Vector3(1.5f, 0, 0);
        Host.Frames(2);
        // Small must be gone, with its mass 10 and metal 5 added to Big's 20 and 10.
        Assert.True(small == null);
        Assert.Equal(30, big.rigidbody.mass);
        Assert.Equal(15, big.GetComponent<Res>().metal);
        // After the merge maxHealth is 100 × √1.5 ≈ 122.47 and curHealth is 0.6 of that, ≈ 73.48.
        Assert.Equal(100 * Mathf.Sqrt(1.5f), health.maxHealth, 3);
        Assert.Equal(0.6f * health.maxHealth, health.curHealth, 3);
        Host.Frames(100);
        // Over 100 frames Big's scale settles at √1.5 ≈ 1.225, the square root of its mass growth
        // from 20 to 30.
        Assert.Equal(Mathf.Sqrt(1.5f), big.transform.localScale.x, 3);

        // Planet (mass 5) and Twin (mass 30) are moved against Big from two sides in the same
        // frame.
        GameObject planet = World.Body("Planet", "Planet", new Vector3(-5, 0, 0), 1, 5);
        planet.AddComponent<Consume>();
        GameObject twin = World.Body("Twin", "Planet", new Vector3(0, 0, -5), 1, 30);
        twin.AddComponent<Consume>();
        Host.Frame();
        planet.transform.position = new Vector3(-1.5f, 0, 0);
        twin.transform.position = new Vector3(0, 0, -1.5f);
        Host.Frames(2);
        // Planet is destroyed, yet Big's mass stays 30. Twin, equal in mass to Big, is not
        // destroyed.
        Assert.True(planet == null);
        Assert.True(twin != null);
        Assert.Equal(30, big.rigidbody.mass);

        // The camera is kept through the level load so NetworkLayer can be placed on it in the
        // Multiplayer level.
        Object.DontDestroyOnLoad(Camera.main.gameObject);
        Host.LoadLevel("Multiplayer");
        NetworkLayer network = Camera.main.gameObject.AddComponent<NetworkLayer>();
        World.Body("Big", "Planet", Vector3.zero, 1, 20).AddComponent<Consume>();
        GameObject rock = World.Body("Rock", "Asteroid", new Vector3(1.5f, 0, 0), 1, 10);
        rock.AddComponent<Consume>();
        Host.Frames(2);
        // In that level the absorbed rock must reach NetworkLayer's DestroyObj.
        Assert.Same(rock, network.removed);
    }

    // Plays the networking layer's part on the camera in the Multiplayer level.
    class NetworkLayer : MonoBehaviour
    {
        /// <summary>
        /// Holds the last object passed to DestroyObj so the merge check can read it.
        /// </summary>
        public GameObject removed;
        /// <summary>
        /// Private and never called directly here, so it can only be reached by a Unity message
        /// sent by name.
        /// </summary>
        void DestroyObj(GameObject go) { removed = go; }
    }

    [Fact]
    public void J34_ADenseAsteroidBecomesARandomPlanet()
    {
        Game.Sector();
        GameObject earth = Host.Prefab("Earth");
        // The Earth prefab has scale 3 and mass 10. The planet made from it is expected at 3 × √4
        // = 6, with its mass taken from the rock.
        earth.transform.localScale = Vector3.one * 3;
        earth.AddComponent<Rigidbody>().mass = 10;
        earth.AddComponent<Res>();
        // The rock starts at mass 150 and scale 1, with metal 30 of a maximum of 60.
        GameObject rock = World.Body("Rock", "Asteroid", new Vector3(0, 0, 50), 1, 150);
        Res ore = rock.AddComponent<Res>();
        ore.metal = 30;
        ore.maxMetal = 60;
        rock.AddComponent<AsteroidToPlanet>().planets = new[] { earth };
        rock.rigidbody.velocity = new Vector3(2, 0, 0);
        // After 3 frames in this state no Earth exists, so the rock has not changed yet.
        Host.Frames(3);
        Assert.Null(GameObject.Find("Earth"));

        // Raising mass to 600 and scale to 2 must turn the rock into a planet within 2 frames.
        rock.rigidbody.mass = 600;
        rock.transform.localScale = Vector3.one * 2;
        Host.Frames(2);
        GameObject planet = GameObject.Find("Earth");
        Assert.True(rock == null);
        Assert.Equal(600, planet.rigidbody.mass);
        Assert.Equal(3 * Mathf.Sqrt(4), planet.transform.localScale.x, 3);
        // Metal 30, maximum 60 and x velocity 2 all carry over from the rock to the new planet.
        Assert.Equal(30, planet.GetComponent<Res>().metal);
        Assert.Equal(60, planet.GetComponent<Res>().maxMetal);
        Assert.Equal(2, planet.rigidbody.velocity.x, 3);
        Assert.Contains("Rock Became Planet Earth", Game.Notes());
    }

    /// <summary>
    /// Places a star at z 100 with BlackholeCollapse wired to the given black hole and white dwarf
    /// prefabs.
    /// </summary>
    static GameObject Star(string name, float mass, GameObject blackHole, GameObject whiteDwarf)
    {
        GameObject star = World.Body(name, "Star", new Vector3(0, 0, 100), 1, mass);
        BlackholeCollapse collapse = star.AddComponent<BlackholeCollapse>();
        collapse.blackHole = blackHole;
        collapse.whiteDwarf = whiteDwarf;
        return star;
    }

    /// <summary>
    /// A prefab with a rigidbody of the given mass. The remnants made from it must take the star's
    /// mass instead, for example 250000 rather than 1000.
    /// </summary>
    static GameObject Remnant(string name, float mass)
    {
        GameObject r = Host.Prefab(name);
        r.AddComponent<Rigidbody>().mass = mass;
        return r;
    }

    [Fact]
    public void J35_ADenseStarCollapsesIntoABlackHole()
    {
        Game.Sector();
        GameObject hole = Remnant("Black Hole", 1000), dwarf = Remnant("White Dwarf", 1000);
        // Sun at mass 250000 must collapse, while Calm at 240000 keeps scale 1 through all 180
        // frames.
        GameObject sun = Star("Sun", 250000, hole, dwarf);
        Star("Calm", 240000, hole, dwarf);
        Host.Frames(60);
        // After 60 frames the Sun has already shrunk below 0.7.
        Assert.True(sun.transform.localScale.x < 0.7f);
        Host.Frames(120);
        Assert.True(sun == null);
        GameObject made = GameObject.Find("Sun's Black Hole");
        Assert.Equal(250000, made.rigidbody.mass);
        // The black hole takes the Sun's full mass and a scale of √500 ≈ 22.36.
        Assert.Equal(Mathf.Sqrt(500), made.transform.localScale.x, 2);
        Assert.Contains("Sun Collapsed Into A Black Hole", Game.Notes());
        Assert.Equal(1, GameObject.Find("Calm").transform.localScale.x);
    }

    [Fact]
    public void J35_DeathLeavesABlackHoleAWhiteDwarfOrNothingByMass()
    {
        Game.Sector();
        GameObject hole = Remnant("Black Hole", 1000), dwarf = Remnant("White Dwarf", 2000);
        // Three masses near one threshold: 12500 must leave a black hole, 7500 a white dwarf, and
        // 7499 no white dwarf.
        foreach (float mass in new[] { 12500f, 7500f, 7499f })
        {
            GameObject star = Star("Star " + mass, mass, hole, dwarf);
            // Each star gets scale 50 and is sent Death directly, without waiting for a collapse.
            star.transform.localScale = Vector3.one * 50;
            star.SendMessage("Death");
        }
        Host.Frame();
        Assert.NotNull(GameObject.Find("Star 12500's Black Hole"));
        // After the black hole forms, the 12500 star object no longer exists.
        Assert.Null(GameObject.Find("Star 12500"));
        GameObject white = GameObject.Find("Star 7500's White Dwarf");
        Assert.Equal(7500, white.rigidbody.mass);
        // The white dwarf takes mass 7500 and scale √7.5 ≈ 2.739, and the 7500 star object is
        // still present.
        Assert.Equal(Mathf.Sqrt(7.5f), white.transform.localScale.x, 3);
        Assert.NotNull(GameObject.Find("Star 7500"));
        // At 7499 no white dwarf is made.
        Assert.Null(GameObject.Find("Star 7499's White Dwarf"));
        Assert.Contains("Star 7500 Created A White Dwarf", Game.Notes());
    }

    /// <summary>
    /// Builds a cloud prefab tagged Nebula with 100 hydrogen, a sphere collider of radius 0.5 and
    /// particles emitting 20.
    /// </summary>
    static GameObject NebulaPrefab()
    {
        GameObject cloud = Host.Prefab("Nebula");
        cloud.tag = "Nebula";
        cloud.AddComponent<ParticleSystem>().emissionRate = 20;
        Res gas = cloud.AddComponent<Res>();
        gas.hydrogen = 100;
        cloud.AddComponent<Rigidbody>();
        cloud.AddComponent<SphereCollider>().radius = 0.5f;
        Nebula nebula = cloud.AddComponent<Nebula>();
        // The Nebula component's nebula field points at the prefab that carries it.
        nebula.nebula = cloud;
        // The gradient runs from red at 0 to blue at 100, with starNumber 3.
        nebula.gMarks = new[] { 0f, 100f };
        nebula.colors = new[] { new Color(1, 0, 0), new Color(0, 0, 1) };
        nebula.starNumber = 3;
        return cloud;
    }

    [Fact]
    public void J36_HydrogenOverflowSpawnsNebulaeAndCloseCloudsFormAStar()
    {
        // The sector camera gets a StarMaker whose star is the NebulaStar prefab.
        GameObject cam = Game.Sector(c => c.AddComponent<StarMaker>().star = NebulaStar());
        GameObject cloud = NebulaPrefab();
        // The prefab's hydrogen is lowered to 50 before cloning, so every later clone starts with
        // 50.
        cloud.GetComponent<Res>().hydrogen = 50;
        GameObject first = (GameObject)Object.Instantiate(cloud, Vector3.zero, Quaternion.identity);
        Nebula nebula = first.GetComponent<Nebula>();
        // With 50 hydrogen the clone has mass 70 and a target scale of 1.15 on each axis.
        Assert.Equal(70, first.rigidbody.mass);
        Assert.Equal(Vector3.one * 1.15f, nebula.newScale);
        // The colour lies on the red-to-blue line, so r + b = 1, and its blue share equals
        // gradient / 100.
        Color c = nebula.nebColor;
        Assert.Equal(1, c.r + c.b, 3);
        Assert.Equal(c.b, nebula.gradient / 100, 3);

        // Raising hydrogen to 130 must cap it at 100 within one frame and move the extra 30 into a
        // second cloud.
        first.GetComponent<Res>().hydrogen = 130;
        Host.Frame();
        Assert.Equal(100, first.GetComponent<Res>().hydrogen);
        GameObject[] clouds = GameObject.FindGameObjectsWithTag("Nebula");
        Assert.Equal(2, clouds.Length);
        Assert.Equal(30, clouds[1].GetComponent<Res>().hydrogen);
        // The second cloud is placed 51 to 67.5 units away, that is 30 × 1.7 to 37.5 × 1.8.
        Assert.InRange(Vector3.Distance(first.transform.position, clouds[1].transform.position), 30 * 1.7f, 37.5f * 1.8f);
        // BlendColor mixes 60% of the cloud's own colour with 40% of the second cloud's particle
        // start colour.
        Color own = nebula.nebColor, near = clouds[1].particleSystem.startColor;
        nebula.BlendColor();
        Assert.Equal(0.6f * own.r + 0.4f * near.r, nebula.nebColor.r, 3);
        Assert.Equal(0.6f * own.b + 0.4f * near.b, nebula.nebColor.b, 3);
        Host.Frames(20);
        // Over 20 frames the cloud grows past scale 1, toward its newScale.
        Assert.True(first.transform.localScale.x > 1);

        // After 260 more frames, three clouds are placed 5 apart at x 200 to 210 and must form a
        // star at their middle, x 205.
        Host.Frames(260);
        for (int i = 0; i < 3; i++) Object.Instantiate(cloud, new Vector3(200 + i * 5, 0, 0), Quaternion.identity);
        Host.Frame();
        GameObject star = GameObject.Find("Star(Clone)");
        Assert.Equal(150, star.GetComponent<Res>().hydrogen);
        Assert.Equal(262.5f, star.GetComponent<Res>().maxHydrogen);
        // Star values: hydrogen 150 (three clouds of 50), maximum 262.5 (1.75 × 150), mass 150 ×
        // 2.65 = 397.5 and scale 0.25. The three clouds are used up, leaving only the first cloud
        // and its overflow.
        Assert.Equal(150 * 2.65f, star.rigidbody.mass, 2);
        Assert.Equal(0.25f, star.transform.localScale.x, 3);
        World.Near(new Vector3(205, 0, 0), star.transform.position);
        Assert.Contains("A New Star Was Born!", Game.Notes());
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Nebula").Length);
    }

    /// <summary>
    /// The star prefab has only a rigidbody and Res, and the nebula test reads both back after
    /// StarMaker creates a star from it.
    /// </summary>
    static GameObject NebulaStar()
    {
        GameObject star = Host.Prefab("Star");
        star.AddComponent<Rigidbody>();
        star.AddComponent<Res>();
        return star;
    }

    [Fact]
    public void J37_StarLightFollowsTemperatureAndFlaresFollowTheirLight()
    {
        World.Camera();
        GameObject star = World.Body("Star", "Star", new Vector3(0, 0, 20), 1, 1000);
        star.AddComponent<Light>();
        GameObject mesh = new GameObject("Mesh");
        mesh.AddComponent<Renderer>();
        mesh.transform.parent = star.transform;
        StarLight light = star.AddComponent<StarLight>();
        light.mesh = mesh;
        light.corona = mesh.renderer;
        // These five parallel arrays are indexed by temperature band, coolest first. Each index
        // gives the colour, intensity, range and name for one band.
        light.temperatures = new[] { 3000f, 6000f, 10000f };
        light.colors = new[] { new Color(1, 0, 0), new Color(1, 1, 0), new Color(1, 1, 1) };
        light.intensities = new[] { 1f, 2f, 3f };
        light.ranges = new[] { 100f, 200f, 300f };
        light.names = new[] { "Red Dwarf", "Yellow Star", "White Star" };
        GameObject flare = new GameObject("Flare");
        flare.transform.parent = star.transform;
        flare.AddComponent<LensFlare>();
        flare.AddComponent<FlareControl>().parentLightAffect = true;
        GameObject glow = new GameObject("Glow");
        glow.AddComponent<Light>();
        glow.AddComponent<ParticleSystem>().emissionRate = 100;
        glow.AddComponent<ParticleLight>();
        // The renderer starts with plain, and StarReplace holds lowEnd. After 50 frames plain must
        // still be the renderer's material.
        Material plain = new Material(), lowEnd = new Material();
        StarReplace replace = mesh.AddComponent<StarReplace>();
        replace.r = mesh.renderer;
        replace.starMaterial = lowEnd;
        mesh.renderer.material = plain;
        Host.Frames(50);

        // At mass 1000 the star takes the middle band's name and intensity 2.
        Assert.Equal("Yellow Star", star.name);
        Assert.Equal(2, star.light.intensity);
        // The expected range of 192 is not the band's listed 200, so the range is not copied
        // straight from the table.
        Assert.Equal(192, star.light.range, 2);
        Assert.Equal(0.92f, mesh.renderer.material.color.g, 3);
        Assert.Equal(1.22f, star.light.color.g, 3);
        Assert.Equal(0.7f, flare.GetComponent<LensFlare>().brightness, 3);
        // The glow light's intensity equals particleCount × 0.02, and must exceed 1, which needs
        // more than 50 live particles.
        Assert.Equal(glow.particleSystem.particleCount * 0.02f, glow.light.intensity, 3);
        Assert.True(glow.light.intensity > 1);
        Assert.Same(plain, mesh.renderer.material);

        // A mass of 1500 moves the star to the hottest band and 400 to the coolest, and each
        // change shows after one frame.
        star.rigidbody.mass = 1500;
        Host.Frame();
        Assert.Equal("White Star", star.name);
        Assert.Equal(3, star.light.intensity);
        star.rigidbody.mass = 400;
        Host.Frame();
        Assert.Equal("Red Dwarf", star.name);
        Assert.Equal(100, star.light.range);
        // A flare detached from its star must be destroyed on the next frame.
        flare.transform.parent = null;
        Host.Frame();
        Assert.True(flare == null);
    }

    /// <summary>
    /// Mars has scale 2, mass 90 and metal 60. Its Health is given a GUI bar prefab and a ragdoll
    /// whose PlanetChunks spawns three chunks. spawner is handed back through out, although J38
    /// discards it.
    /// </summary>
    static GameObject ChunkyPlanet(out PlanetChunks spawner)
    {
        GameObject chunk = Host.Prefab("Chunk");
        chunk.AddComponent<Rigidbody>();
        chunk.AddComponent<Res>();
        chunk.AddComponent<MicroHealth>();
        chunk.AddComponent<Renderer>();
        chunk.AddComponent<SphereCollider>();
        GameObject ragdoll = Host.Prefab("Chunks");
        spawner = ragdoll.AddComponent<PlanetChunks>();
        spawner.chunks = new[] { chunk };
        // number sets how many chunks appear when the planet dies. The single prefab in chunks is
        // used for all of them.
        spawner.number = 3;
        GameObject planet = World.Body("Mars", "Planet", new Vector3(0, 0, 10), 2, 90);
        planet.AddComponent<Res>().metal = 60;
        Health health = planet.AddComponent<Health>();
        health.ragdoll = ragdoll;
        health.healthGUI = World.GuiPrefab("Bar");
        return planet;
    }

    [Fact]
    public void J38_HealthTakesDamageShowsItsBarAndADeadPlanetBreaksIntoChunks()
    {
        Game.Sector();
        GameObject planet = ChunkyPlanet(out _);
        Health health = planet.GetComponent<Health>();
        // With dmgResist 0.5, a 50-damage message costs 25, leaving 75 of 100. The bar must show
        // that text and be active.
        health.dmgResist = 0.5f;
        Host.Frame();
        planet.SendMessage("Damage", 50f);
        Host.Frame();
        Assert.Equal(75, health.curHealth);
        Assert.Equal("75/100", health.hb.guiText.text);
        Assert.True(health.hb.activeSelf);

        // A rock of mass 10 driven at the planet at 50 units per second must push health below 0
        // and destroy the planet within 3 frames.
        GameObject rock = World.Body("Rock", "Asteroid", new Vector3(0, 0, 14), 1, 10);
        rock.rigidbody.velocity = new Vector3(0, 0, -50);
        Host.Frames(3);
        Assert.True(health.curHealth < 0);
        Assert.True(planet == null);
        // Exactly three chunks must appear, each named starting with "Mars Chunk ".
        MicroHealth[] chunks = All<MicroHealth>();
        Assert.Equal(3, chunks.Length);
        Assert.All(chunks, c => Assert.StartsWith("Mars Chunk ", c.name));
        float[] metal = chunks.OrderBy(c => c.transform.localScale.x).Select(c => c.GetComponent<Res>().metal).ToArray();
        // Sorted by scale, the chunks' metal must strictly increase, and the largest holds at most
        // 22 of Mars's 60.
        Assert.True(metal[0] < metal[1] && metal[1] < metal[2] && metal[2] <= 22);
        // The death leaves exactly one note in Game.Notes().
        Assert.Equal(new[] { "Planet Mars Is No More." }, Game.Notes());

        // The spike's damage is set to 100 × 50, and the chunk it sits on must lose 100, one
        // fiftieth of that value.
        GameObject spike = World.Body("Spike", "Untagged", chunks[0].transform.position, 0.1f, 1);
        spike.AddComponent<DamageOnContact>().damage = 100 * 50;
        float before = chunks[0].curHealth;
        Host.Frames(2);
        Assert.Equal(before - 100, chunks[0].curHealth, 2);
        // A chunk moved to y -2000 must be destroyed within 2 frames.
        chunks[1].transform.position = new Vector3(0, -2000, 0);
        Host.Frames(2);
        Assert.True(chunks[1] == null);
    }

    [Fact]
    public void HealthRegenWaitsAfterAHitAndSmallImpactsDoNoHarm()
    {
        Game.Sector();
        GameObject body = World.Body("Moon", "Planet", Vector3.zero, 1, 10);
        Health health = body.AddComponent<Health>();
        health.healthRegen = true;
        health.regenRate = 10;
        Host.Frame();
        // After Damage(20), health stays at 80 for 24 frames, then regains about 10 over the next
        // 51, and is capped at 100.
        health.Damage(20);
        Host.Frames(24);
        Assert.Equal(80, health.curHealth);
        Host.Frames(51);
        Assert.InRange(health.curHealth, 89, 91);
        Host.Frames(100);
        Assert.Equal(100, health.curHealth);

        // A pebble of mass 1 striking at 10 units per second must leave health at 100.
        GameObject pebble = World.Body("Pebble", "Asteroid", new Vector3(1.9f, 0, 0), 1, 1);
        pebble.rigidbody.velocity = new Vector3(-10, 0, 0);
        Host.Frame();
        Assert.Equal(100, health.curHealth);
    }

    /// <summary>
    /// Builds a non-looping particle burst of the given duration, with a light, a sphere collider
    /// and the explosion component T.
    /// </summary>
    static GameObject ExplosionPrefab<T>(float duration = 0.1f) where T : Component
    {
        GameObject boom = Host.Prefab("Boom");
        ParticleSystem sparks = boom.AddComponent<ParticleSystem>();
        sparks.emissionRate = 200;
        sparks.loop = false;
        sparks.duration = duration;
        sparks.startLifetime = 0.2f;
        boom.AddComponent<Light>();
        boom.AddComponent<SphereCollider>();
        boom.AddComponent<T>();
        return boom;
    }

    [Fact]
    public void J39_ADeviceExplodesOnItsFuseDamagingAndPushingWhatIsNear()
    {
        Game.Sector();
        GameObject device = new GameObject("Bomb");
        ExplosiveDevice bomb = device.AddComponent<ExplosiveDevice>();
        bomb.explosion = ExplosionPrefab<Explosion>();
        // Fuse of 0.1. Within 8 frames the device is gone, the body 3 away is at 50 health and the
        // one 30 away keeps 100.
        bomb.delay = 0.1f;
        GameObject near = World.Body("Near", "Asteroid", new Vector3(3, 0, 0), 0.5f, 1);
        MicroHealth nearHealth = near.AddComponent<MicroHealth>();
        GameObject far = World.Body("Far", "Asteroid", new Vector3(30, 0, 0), 0.5f, 1);
        MicroHealth farHealth = far.AddComponent<MicroHealth>();
        Host.Frames(8);
        Assert.True(device == null);
        GameObject boom = GameObject.Find("Boom(Clone)");
        Assert.Equal(50, nearHealth.curHealth, 3);
        Assert.Equal(100, farHealth.curHealth);
        Host.Frame();
        // On the next frame the near body is pushed along +x and upward, and the explosion light
        // is still lit.
        Assert.True(near.rigidbody.velocity.x > 0 && near.rigidbody.velocity.y > 0);
        Assert.True(boom.light.intensity > 0);
        Host.Frames(30);
        // The explosion object must remove itself within 30 frames.
        Assert.True(boom == null);

        // A second device is set off by a 20-damage message and is gone on the frame after.
        GameObject second = new GameObject("Mine");
        second.AddComponent<ExplosiveDevice>().explosion = ExplosionPrefab<Explosion>();
        Host.Frame();
        second.SendMessage("Damage", 20f);
        Host.Frame();
        Assert.True(second == null);
    }

    [Fact]
    public void ExplosionsSlugsAndMissilesDealTheirKindsOfDamage()
    {
        Game.Sector();
        // The hull sits 3 from the blast, with a child wing collider 1 further along z.
        GameObject ship = World.Body("Ship", "Ship", new Vector3(0, 0, 3), 0.5f, 1);
        Health hull = ship.AddComponent<Health>();
        GameObject wing = new GameObject("Wing");
        wing.AddComponent<SphereCollider>().radius = 0.5f;
        wing.transform.parent = ship.transform;
        wing.transform.localPosition = new Vector3(0, 0, 1);
        // Explosion1 at the origin must cost the hull 40 and 20, 60 in all, in one frame.
        Object.Instantiate(ExplosionPrefab<Explosion1>(), Vector3.zero, Quaternion.identity);
        Host.Frame();
        Assert.Equal(100 - 40 - 20, hull.curHealth, 2);

        hull.curHealth = 100;
        // ExplosionNew, lasting 1, must grow past scale 5 and cost about 30 over 10 frames.
        GameObject growing = (GameObject)Object.Instantiate(ExplosionPrefab<ExplosionNew>(1), new Vector3(0, 0, -0.5f), Quaternion.identity);
        Host.Frames(10);
        Assert.InRange(hull.curHealth, 69, 71);
        Assert.True(growing.transform.localScale.x >= 5);

        hull.curHealth = 100;
        // A slug of mass 2 with damage 10 must cost the hull 20, twice its damage value.
        GameObject slug = World.Body("Slug", "Untagged", new Vector3(0, 0, 4.9f), 0.5f, 2);
        Railslug rail = slug.AddComponent<Railslug>();
        rail.damage = 10;
        rail.timesOut = true;
        Host.Frames(2);
        Assert.Equal(100 - 20, hull.curHealth, 2);
        // timeOut reads 5.5 once timesOut has been set.
        Assert.Equal(5.5f, rail.timeOut);

        // The missile starts 50 above the ship with a delay of 0.5. It must turn downward within
        // 10 frames, be gone within 20 more, and its leftover explosion must clear within 30
        // further frames.
        GameObject missile = World.Body("Missile", "Untagged", new Vector3(0, 50, 0), 0.5f, 1);
        HomingMissile homing = missile.AddComponent<HomingMissile>();
        homing.explosion = ExplosionPrefab<RemoveOn0Part>();
        homing.target = ship;
        homing.delay = 0.5f;
        Host.Frames(10);
        Assert.True(missile.transform.forward.y < -0.1f);
        Host.Frames(20);
        Assert.True(missile == null);
        GameObject leftover = GameObject.Find("Boom(Clone)");
        Host.Frames(30);
        Assert.True(leftover == null);
    }

    [Fact]
    public void J40_PlanetsJoinUnalignedAndPassTheirEmpireOnAndDistressCallsReachShips()
    {
        World.Camera();
        Empire unaligned = NewEmpire("Unaligned"), red = NewEmpire("Red"), blue = NewEmpire("Blue");
        GameObject planet = World.Body("Earth", "Planet", Vector3.zero, 3, 100);
        planet.AddComponent<Res>();
        planet.AddComponent<Planet>();
        ManufactureShips yard = planet.AddComponent<ManufactureShips>();
        planet.AddComponent<Hangar>();
        // homed is disabled so it does not move. On the first frame the planet and this ship both
        // join Unaligned.
        SpaceVehicle homed = Ship("Frigate", planet, null);
        homed.enabled = false;
        Host.Frame();
        Assert.Same(unaligned.transform, planet.GetComponent<Planet>().empire);
        Assert.Same(unaligned.transform, homed.empire);
        // SetEmpire to red must reach both the shipyard and the planet's ship.
        planet.SendMessage("SetEmpire", red.transform);
        Host.Frame();
        Assert.Same(red.transform, yard.empire);
        Assert.Same(red.transform, homed.empire);

        SpaceVehicle guard = Ship("Guard", planet, red.transform);
        SpaceVehicle stranger = Ship("Stranger", planet, blue.transform);
        SpaceVehicle enemy = Ship("Enemy", planet, blue.transform);
        enemy.enabled = false;
        Host.Frame();
        // Red's distress call about the blue enemy sets red's guard to attack, while blue's
        // stranger keeps exploring.
        red.DCall(enemy.transform);
        Assert.Equal(Objective.attack, Peek.Field<Objective>(guard, "objective"));
        Assert.Equal(Objective.explore, Peek.Field<Objective>(stranger, "objective"));

        // When created, RandomEmpireAssign must find all three Empire-tagged objects and the
        // single planet.
        RandomEmpireAssign assign = new GameObject("Assign").AddComponent<RandomEmpireAssign>();
        Assert.Equal(3, assign.empires.Length);
        Assert.Equal(new[] { planet }, assign.planets);
    }

    /// <summary>
    /// Builds a SpaceVehicle with a rigidbody, a collider, a line renderer, audio and a hold of 20
    /// metal and 20 hydrogen. It has no thrusters, uses itself as its laser and has thrust 400.
    /// </summary>
    static SpaceVehicle Ship(string name, GameObject home, Transform empire, bool prefab = false)
    {
        GameObject ship = prefab ? Host.Prefab(name) : new GameObject(name);
        ship.tag = "Ship";
        // Only non-prefab ships are placed 20 along +z from home. Prefab ships keep the prefab's
        // position.
        if (!prefab) ship.transform.position = home.transform.position + new Vector3(0, 0, 20);
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<SphereCollider>().radius = 0.5f;
        ship.AddComponent<LineRenderer>();
        ship.AddComponent<AudioSource>();
        Res hold = ship.AddComponent<Res>();
        hold.maxMetal = 20;
        hold.maxHydrogen = 20;
        SpaceVehicle vehicle = ship.AddComponent<SpaceVehicle>();
        vehicle.thrusters = new GameObject[0];
        vehicle.home = home;
        vehicle.empire = empire;
        vehicle.laser = ship;
        vehicle.thrustForce = 400;
        return vehicle;
    }

    [Fact]
    public void J41_ShipyardsBuildFrigatesFromMetalDockThemAndLaunchThem()
    {
        World.Camera();
        // Red is war hungry and Blue is not.
        Empire red = NewEmpire("Red", true), blue = NewEmpire("Blue");
        GameObject planet = World.Body("Earth", "Planet", Vector3.zero, 3, 100);
        planet.AddComponent<Res>().metal = 110;
        planet.AddComponent<Planet>().empire = red.transform;
        planet.AddComponent<ManufactureShips>();
        Hangar hangar = planet.AddComponent<Hangar>();
        // The frigate prefab is a fighter and fills red's single ships slot. The docked ships
        // built later are named after it.
        SpaceVehicle fighter = Ship("Frigate", planet, null, true);
        fighter.fighter = true;
        red.ships[0] = fighter.gameObject;
        // Over 250 frames the 110 metal is spent on four frigates. All four are docked, inactive
        // and owned by red.
        Host.Frames(250);
        Assert.Equal(4, hangar.ships);
        Assert.Equal(0, planet.GetComponent<Res>().metal);
        Assert.Equal(new[] { "Earth Frigate 1", "Earth Frigate 2", "Earth Frigate 3", "Earth Frigate 4" }, hangar.dockedShips.Select(s => s.name));
        Assert.All(hangar.dockedShips, s => Assert.False(s.activeSelf));
        Assert.All(hangar.dockedShips, s => Assert.Same(red.transform, s.GetComponent<SpaceVehicle>().empire));

        // A miner docked by message must be active and unparented within 30 frames once a rock
        // with metal is 40 away, while the fighters stay docked.
        SpaceVehicle miner = Ship("Miner", planet, red.transform);
        miner.miner = true;
        planet.SendMessage("Dock", miner.gameObject);
        World.Body("Rock", "Asteroid", new Vector3(0, 40, 0), 1, 5).AddComponent<Res>().metal = 100;
        World.Body("Far Rock", "Asteroid", new Vector3(0, 600, 0), 1, 5);
        Host.Frames(30);
        Assert.True(miner.gameObject.activeSelf);
        Assert.Null(miner.transform.parent);
        Assert.Equal(4, hangar.ships);

        // Blue raiders are placed 300 and 700 away. Within 80 frames all four fighters must
        // launch.
        SpaceVehicle raider = Ship("Raider", planet, blue.transform);
        raider.transform.position = new Vector3(0, 0, 300);
        raider.enabled = false;
        SpaceVehicle farRaider = Ship("Far Raider", planet, blue.transform);
        farRaider.transform.position = new Vector3(0, 0, -700);
        farRaider.enabled = false;
        Host.Frames(80);
        Assert.Equal(0, hangar.ships);
        // Every fighter must end between 10 and 400 units from the planet.
        Assert.All(All<SpaceVehicle>().Where(s => s.fighter), s => Assert.InRange(Vector3.Distance(s.transform.position, Vector3.zero), 10, 400));
    }

    [Fact]
    public void J42_MinersMineGoHomeAndDockWithTheirHaul()
    {
        World.Camera();
        Empire red = NewEmpire("Red");
        GameObject planet = World.Body("Earth", "Planet", Vector3.zero, 3, 100);
        planet.AddComponent<Res>();
        planet.AddComponent<Planet>().empire = red.transform;
        Hangar hangar = planet.AddComponent<Hangar>();
        SpaceVehicle miner = Ship("Miner", planet, red.transform);
        miner.miner = true;
        GameObject rock = World.Body("Rock", "Asteroid", new Vector3(0, 0, 40), 1, 5);
        rock.AddComponent<Res>().metal = 50;
        World.Body("Far Rock", "Asteroid", new Vector3(0, 0, -300), 1, 5);
        // Planet metal must rise within 3000 frames.
        Assert.True(Run.Until(() => planet.GetComponent<Res>().metal > 0, 3000));
        // The miner brings 20, its hold limit, leaving 30 of the rock's 50. It ends docked under
        // the planet with an empty hold.
        Assert.Equal(20, planet.GetComponent<Res>().metal, 3);
        Assert.Equal(30, rock.GetComponent<Res>().metal, 3);
        Assert.Same(planet.transform, miner.transform.parent);
        Assert.Equal(0, miner.GetComponent<Res>().metal);

        // Lone has no thrust. Buoy sits 2 ahead on z and a Moon with gravity off sits 3 above.
        Vector3 at = new Vector3(300, 0, 0);
        SpaceVehicle lone = Ship("Lone", planet, red.transform), buoy = Ship("Buoy", planet, red.transform);
        lone.transform.position = at;
        lone.thrustForce = 0;
        buoy.transform.position = at + new Vector3(0, 0, 2);
        buoy.enabled = false;
        // Lone must move away from both within 2 frames, downward and back along z.
        World.Body("Moon", "Planet", at + new Vector3(0, 3, 0), 1, 100).AddComponent<Gravity>().enabled = false;
        Host.Frames(2);
        Assert.True(lone.rigidbody.velocity.y < -0.2f && lone.rigidbody.velocity.z < -0.01f);
    }

    [Fact]
    public void J42_FightersAttackWarringShipsAndCallForHelp()
    {
        World.Camera();
        // Red is war hungry. The enemy is 80 away and the far enemy 400 away.
        Empire red = NewEmpire("Red", true), blue = NewEmpire("Blue");
        GameObject planet = World.Body("Earth", "Planet", Vector3.zero, 3, 100);
        planet.AddComponent<Planet>().empire = red.transform;
        SpaceVehicle fighter = Ship("Fighter", planet, red.transform);
        fighter.fighter = true;
        GameObject gun = new GameObject("Gun");
        gun.transform.parent = fighter.transform;
        Weapon weapon = gun.AddComponent<Weapon>();
        weapon.enabled = false;
        SpaceVehicle wingman = Ship("Wingman", planet, red.transform);
        wingman.transform.position = new Vector3(50, 0, 0);
        SpaceVehicle enemy = Ship("Enemy", planet, blue.transform);
        enemy.transform.position = new Vector3(0, 0, -80);
        enemy.enabled = false;
        SpaceVehicle farEnemy = Ship("Far Enemy", planet, blue.transform);
        farEnemy.transform.position = new Vector3(0, 0, 400);
        farEnemy.enabled = false;
        // Within 5 frames the fighter must switch to attack, the wingman 50 away must record the
        // same enemy, and the gun must be switched on.
        Host.Frames(5);
        Assert.Equal(Objective.attack, Peek.Field<Objective>(fighter, "objective"));
        Assert.Same(enemy.gameObject, Peek.Field<GameObject>(wingman, "enemy"));
        Assert.True(weapon.enabled);
        Host.Frames(200);
        // After 200 more frames the fighter must face the enemy, with a dot product above 0.9
        // (within about 25°), and be within 100 of it.
        Assert.True(Vector3.Dot(fighter.transform.forward, (enemy.transform.position - fighter.transform.position).normalized) > 0.9f);
        Assert.True(Vector3.Distance(fighter.transform.position, enemy.transform.position) < 100);
    }

    [Fact]
    public void J42_TheOlderShipMinesUnloadsAtHomeAndAnswersDistressCalls()
    {
        World.Camera();
        Empire red = NewEmpire("Red"), blue = NewEmpire("Blue");
        Vector3 at = new Vector3(300, 0, 0);
        GameObject planet = World.Body("Earth", "Planet", at, 3, 100);
        planet.AddComponent<Res>();
        GameObject ship = World.Body("Miner", "Ship", at + new Vector3(0, 0, 30), 0.5f, 1);
        ship.rigidbody.drag = 0.5f;
        ship.AddComponent<Res>().maxMetal = 20;
        ship.AddComponent<LineRenderer>();
        ship.AddComponent<AudioSource>();
        // The older vehicle is wired with the ship itself as its cannon and a Bolt prefab as its
        // shot.
        SpaceVehicle1 miner = ship.AddComponent<SpaceVehicle1>();
        miner.home = planet;
        miner.empire = red.transform;
        miner.thrusters = new GameObject[0];
        miner.cannon = ship;
        miner.plasmaBolt = Host.Prefab("Bolt");
        miner.plasmaBolt.AddComponent<Rigidbody>();
        miner.plasmaBolt.AddComponent<SphereCollider>();
        GameObject rock = World.Body("Rock", "Asteroid", at + new Vector3(0, 0, 40), 1, 5);
        rock.AddComponent<Res>().metal = 50;
        // The planet must receive at least 20 metal within 3000 frames. Mining plays the sound
        // once and leaves the rock at about 30.
        Assert.True(Run.Until(() => planet.GetComponent<Res>().metal >= 20, 3000, 0));
        Assert.Equal(1, ship.audio.plays);
        Assert.InRange(rock.GetComponent<Res>().metal, 29, 31);
        Assert.Equal(0, ship.GetComponent<Res>().metal);
        // Placed 8 from home with a full hold of 20, the ship must unload within one frame,
        // raising the planet to 40.
        ship.GetComponent<Res>().metal = 20;
        ship.transform.position = at + new Vector3(0, 0, 8);
        ship.transform.rotation = Quaternion.identity;
        Host.Frame();
        Assert.Equal(40, planet.GetComponent<Res>().metal, 3);

        // The blue enemy is 25 ahead and drifting at 1 along x.
        SpaceVehicle enemy = Ship("Enemy", planet, blue.transform);
        enemy.enabled = false;
        enemy.transform.position = at + new Vector3(0, 0, 25);
        enemy.rigidbody.velocity = new Vector3(1, 0, 0);
        // Secondary shots use the Slug prefab at speed 60, fired from the ship.
        miner.secondary = Host.Prefab("Slug");
        miner.secondary.AddComponent<Rigidbody>();
        miner.secondary.AddComponent<SphereCollider>();
        miner.secondaries = new[] { ship };
        miner.secondaryAdvanced = true;
        miner.secondarySpeed = 60;
        Host.Frame();
        ship.SendMessage("DistressCall", enemy.transform);
        Assert.True(World.Logged("helping"));
        Assert.True(Run.Until(() => GameObject.Find("Slug") != null, 500, 0));
        Rigidbody slug = GameObject.Find("Slug").rigidbody;
        // Lead point: the enemy's position plus its velocity times distance over 60. For example,
        // at 25 away and 1 unit per second the lead is about 0.42 along x.
        Vector3 lead = enemy.transform.position + enemy.rigidbody.velocity * Vector3.Distance(ship.transform.position, enemy.transform.position) / 60;
        World.Near((lead - slug.transform.position).normalized * 60, slug.velocity);
        Assert.True(Run.Until(() => GameObject.Find("Bolt") != null, 500, 0));

        // With no thrust, a Moon 3 above and a ship 2 away on +x, the ship must move downward and
        // toward -x within 2 frames.
        miner.thrustForce = 0;
        ship.rigidbody.velocity = Vector3.zero;
        World.Body("Moon", "Untagged", ship.transform.position + new Vector3(0, 3, 0), 1, 100).AddComponent<Gravity>().enabled = false;
        World.Body("Buoy", "Ship", ship.transform.position + new Vector3(2, 0, 0), 0.5f, 1);
        Host.Frames(2);
        Assert.True(ship.rigidbody.velocity.y < -0.2f && ship.rigidbody.velocity.x < -1);
    }

    [Fact]
    public void J43_WeaponsAndTurretsFireAtHostileShips()
    {
        World.Camera();
        Empire red = NewEmpire("Red", true), blue = NewEmpire("Blue");
        NewEmpire("Unaligned");
        GameObject home = new GameObject("Home");
        // The gunship starts with no empire and is disabled so that it stays at (3, 0, 0).
        SpaceVehicle ship = Ship("Gunship", home, null);
        ship.enabled = false;
        ship.transform.position = new Vector3(3, 0, 0);
        GameObject mount = new GameObject("Mount");
        mount.transform.parent = ship.transform;
        mount.transform.localPosition = Vector3.zero;
        Weapon weapon = mount.AddComponent<Weapon>();
        GameObject bolt = Host.Prefab("Bolt");
        bolt.AddComponent<Rigidbody>();
        bolt.AddComponent<SphereCollider>();
        weapon.projectile = bolt;
        weapon.ship = ship.gameObject;
        SpaceVehicle target = Ship("Target", home, blue.transform);
        target.enabled = false;
        target.transform.position = new Vector3(3, 0, 8);
        // Without an empire, 11 frames pass and no bolt is fired at the blue target 8 ahead.
        Host.Frame();
        Host.Frames(10);
        Assert.Null(GameObject.Find("Bolt"));
        // Once the ship joins war-hungry red, a bolt must appear within 3 frames, moving at about
        // 10 along +z.
        ship.SetEmpire(red.transform);
        Host.Frames(3);
        GameObject shot = GameObject.Find("Bolt");
        World.Near(new Vector3(0, 0, 10), shot.rigidbody.velocity);
        Object.Destroy(shot);
        // With the target moved to (9, 0, 6), 45° off +z from the mount, and a rock placed at (3,
        // 0, 6), no bolt may appear for 30 frames.
        target.transform.position = new Vector3(9, 0, 6);
        GameObject rock = World.Body("Rock", "Asteroid", new Vector3(3, 0, 6));
        Host.Frames(30);
        Assert.Null(GameObject.Find("Bolt"));
        Object.Destroy(rock);
        weapon.enabled = false;
        target.transform.position = new Vector3(3, 0, 8);

        // The turret is set up while inactive, so its cannons and plasmaBolt are set before it
        // becomes active.
        Object.Destroy(ship.gameObject);
        GameObject turretBody = new GameObject("Turret");
        turretBody.SetActive(false);
        turretBody.transform.position = new Vector3(3, 10, 8);
        turretBody.AddComponent<SphereCollider>();
        Turret turret = turretBody.AddComponent<Turret>();
        turret.cannons = new[] { turretBody };
        turret.plasmaBolt = bolt;
        turretBody.SetActive(true);
        Host.Frames(100);
        Rigidbody fired = All<Rigidbody>().First(r => r.name == "Bolt");
        // The turret sits 10 above the target, and its bolt must head straight down at about 30.
        World.Near(new Vector3(0, -30, 0), fired.velocity);
    }

    [Fact]
    public void J44_ResourcesDriveSizeAndBodiesMoveByThrustVelocityAndWormholes()
    {
        World.Camera();
        GameObject rock = World.Body("Rock", "Asteroid", new Vector3(0, 0, 50), 1, 10);
        Res ore = rock.AddComponent<Res>();
        ore.metal = 40;
        // Mass follows the ratio of current metal to the metal seen on the first frame. Rock gives
        // 10 × 20/40 = 5 with scale 0.5, while Bare started at 0 metal and keeps mass 10.
        MassSizeFromResources size = rock.AddComponent<MassSizeFromResources>();
        GameObject bare = World.Body("Bare", "Asteroid", new Vector3(0, 0, -50), 1, 10);
        bare.AddComponent<Res>();
        bare.AddComponent<MassSizeFromResources>();
        Host.Frame();
        ore.metal = 20;
        bare.GetComponent<Res>().metal = 20;
        Host.Frame();
        Assert.Equal(10, bare.rigidbody.mass);
        Assert.Equal(5, rock.rigidbody.mass, 3);
        Assert.Equal(0.5f, rock.transform.localScale.x, 3);
        // Metal is capped at 100 one frame before mass follows to 10 × 100/40 = 25.
        ore.metal = 500;
        Host.Frame();
        Assert.Equal(100, ore.metal);
        Host.Frame();
        Assert.Equal(25, rock.rigidbody.mass, 3);
        // With zero metal, mass ends at 0.1.
        ore.metal = 0;
        Host.Frames(2);
        Assert.Equal(0.1f, rock.rigidbody.mass, 3);

        // The comet faces +x, and InitialVelocity must give it 65 along that direction.
        GameObject comet = World.Body("Comet", "Asteroid", Vector3.zero, 1, 3);
        comet.transform.rotation = Quaternion.Euler(0, 90, 0);
        comet.AddComponent<InitialVelocity>();
        GameObject line = new GameObject("Line");
        line.transform.parent = comet.transform;
        line.AddComponent<LineRenderer>();
        // The velocity line's far end must sit at the line's position plus the comet's velocity.
        line.AddComponent<VelocityLine>().showVelocity = true;
        GameObject jet = new GameObject("Jet");
        jet.transform.parent = comet.transform;
        jet.AddComponent<Res>().fuel = 10;
        // A fuelled thruster on a child must bend the velocity toward -y within 10 frames, and the
        // jet either has used fuel or is gone.
        jet.AddComponent<Thruster>();
        Host.Frames(2);
        Assert.Equal(65, comet.rigidbody.velocity.x, 2);
        World.Near(line.transform.position + comet.rigidbody.velocity, line.GetComponent<LineRenderer>().GetPosition(1));
        Host.Frames(10);
        Assert.True(comet.rigidbody.velocity.y < 0);
        Assert.True(jet == null || jet.GetComponent<Res>().fuel < 10);

        GameObject gateA = new GameObject("Gate A"), gateB = new GameObject("Gate B");
        gateA.transform.position = new Vector3(0, 500, 0);
        gateB.transform.position = new Vector3(300, 500, 0);
        // Only Gate A is turned to face +x, and each gate's wormhole is a trigger sphere at the
        // gate's centre.
        gateA.transform.rotation = Quaternion.Euler(0, 90, 0);
        Wormhole[] holes = new[] { gateA, gateB }.Select(g =>
        {
            GameObject hole = new GameObject("Wormhole");
            hole.transform.parent = g.transform;
            hole.transform.localPosition = Vector3.zero;
            SphereCollider trigger = hole.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            return hole.AddComponent<Wormhole>();
        }).ToArray();
        // The two wormholes point at each other's objects.
        holes[0].pairedPortal = holes[1].gameObject;
        holes[1].pairedPortal = holes[0].gameObject;
        GameObject traveller = World.Body("Traveller", "Ship", new Vector3(0, 500, 0.5f), 0.4f, 1);
        Host.Frame();
        // One frame after starting inside Gate A, the traveller is at Gate B near z 1.5 and faces
        // -x.
        World.Near(new Vector3(300, 500, 1.5f), traveller.transform.position);
        World.Near(new Vector3(-1, 0, 0), traveller.transform.forward);
        // Two frames later it is still at Gate B, so it has not been sent back through.
        Host.Frames(2);
        World.Near(new Vector3(300, 500, 1.5f), traveller.transform.position);
    }
}
