using System.Linq;
using UnityEngine;

// Builds the smallest scenes the jobs need on the engine stand-in.
static class World
{
    public static GameObject Camera(string name = "Main Camera")
    {
        Host.Reset();
        GameObject cam = new GameObject(name) { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        return cam;
    }

    // A prefab with a GUIText and a GUITexture, the placeholder for the game's GUI prefabs.
    public static GameObject GuiPrefab(string name)
    {
        GameObject p = Host.Prefab(name);
        p.AddComponent<GUIText>();
        p.AddComponent<GUITexture>();
        return p;
    }

    public static GameObject KongStats()
    {
        GameObject ks = new GameObject("KongStats") { tag = "KongStats" };
        ks.AddComponent<KongStats>().timeInfoGUI = GuiPrefab("TimeInfo");
        return ks;
    }

    public static GameObject Body(string name, string tag, Vector3 position, float radius = 1, float mass = 1)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        go.AddComponent<SphereCollider>().radius = radius;
        go.AddComponent<Rigidbody>().mass = mass;
        return go;
    }

    public static bool Drew(string text) { return Host.Drawn.Any(d => d.Text == text); }

    public static bool Logged(string text) { return Host.Log.Any(l => l.Contains(text)); }
}
