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

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Xunit.Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
    }

    public static bool Drew(string text) { return Host.Drawn.Any(d => d.Text == text); }

    public static bool Logged(string text) { return Host.Log.Any(l => l.Contains(text)); }
}

static class Run
{
    // Runs frames until the condition holds, sleeping between them to give background HTTP time.
    public static bool Until(System.Func<bool> condition, int maxFrames = 1000, int sleepMs = 2)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(sleepMs);
        }
        return condition();
    }

    public static void Clicks(params string[] texts)
    {
        foreach (string text in texts)
        {
            Host.Click(text);
            Host.Frame();
        }
    }
}

// A small HTTP server on this machine's loopback that records what arrives and answers with a reply.
sealed class LocalServer : System.IDisposable
{
    readonly System.Net.HttpListener listener = new System.Net.HttpListener();
    public readonly System.Collections.Concurrent.ConcurrentQueue<(string ContentType, byte[] Body)> Requests = new System.Collections.Concurrent.ConcurrentQueue<(string, byte[])>();
    public readonly string Url;

    public LocalServer(byte[] reply)
    {
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        System.Threading.Tasks.Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                System.Net.HttpListenerContext context;
                try { context = await listener.GetContextAsync(); } catch { return; }
                System.IO.MemoryStream body = new System.IO.MemoryStream();
                context.Request.InputStream.CopyTo(body);
                Requests.Enqueue((context.Request.ContentType, body.ToArray()));
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        });
    }

    public void Dispose() { listener.Close(); }
}

static class Game
{
    // The main camera of a play level with the menus, notices and god level, built inactive so
    // that the components' settings are in place before their Awake runs.
    public static GameObject Sector(System.Action<GameObject> setup = null)
    {
        GameObject cam = World.Camera();
        cam.SetActive(false);
        cam.AddComponent<MenuManager>();
        cam.AddComponent<PauseMenu>();
        NotificationManager notes = cam.AddComponent<NotificationManager>();
        notes.messageObj = World.GuiPrefab("Message");
        notes.messageObj.AddComponent<NotificationText>();
        notes.newsObj = World.GuiPrefab("News");
        cam.AddComponent<GodLevel>().glGUI = World.GuiPrefab("GodLevelGUI");
        setup?.Invoke(cam);
        cam.SetActive(true);
        World.KongStats();
        return cam;
    }

    public static string[] Notes()
    {
        return Object.FindObjectsOfType(typeof(NotificationText)).Select(n => ((Component)n).guiText.text).ToArray();
    }

    public static int Experience { get { return Camera.main.GetComponent<GodLevel>().experience; } }
}

static class Peek
{
    // Reads a script's private state where the job leaves no other trace.
    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
    }
}
