// Stand-in for the game engine's platform services: GUI (recorded, clicked by the host), Input
// (set by the host), Time, Application, PlayerPrefs, Debug and WWW over .NET's HttpClient.
// Not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        public static GUISkin skin { get; set; }

        internal static void BeginPass()
        {
            groups.Clear();
            counts.Clear();
        }

        static Rect Record(string kind, Rect r, string text)
        {
            Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero;
            Rect placed = new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
            Scene.S.drawing.Add(new Host.GuiItem(kind, placed, text));
            return placed;
        }

        /// <summary>
        /// Returns the value the host queued for the n-th control of this kind drawn in the pass,
        /// counted from zero since BeginPass, or else the passed value unchanged. For example, the
        /// second TextField drawn is looked up as ("TextField", 1). Unity returns what the user
        /// edited in the control.
        /// </summary>
        static T Queued<T>(string kind, T value)
        {
            counts.TryGetValue(kind, out int n);
            counts[kind] = n + 1;
            return Scene.S.applying.TryGetValue((kind, n), out object v) ? (T)Convert.ChangeType(v, typeof(T)) : value;
        }

        public static void Box(Rect position, string text) { Record("Box", position, text); }

        /// <summary>
        /// Gives true only when the host has queued a click on a button with this exact label, and
        /// removing the click means only the first such button drawn this pass sees it. Unity
        /// instead reports a mouse click inside the rectangle.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Record("Button", position, text);
            return Scene.S.clicking.Remove(text);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            Record("Toggle", position, text);
            return Scene.S.clicking.Remove(text) ? !value : value;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Record("HorizontalSlider", position, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return Queued("HorizontalSlider", value);
        }

        public static string TextField(Rect position, string text)
        {
            Record("TextField", position, text);
            return Queued("TextField", text);
        }

        public static string TextArea(Rect position, string text, int maxLength)
        {
            Record("TextArea", position, text);
            string value = Queued("TextArea", text);
            return value.Length > maxLength ? value.Substring(0, maxLength) : value;
        }

        public static void BeginGroup(Rect position)
        {
            Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero;
            groups.Push(new Vector2(o.x + position.x, o.y + position.y));
        }

        public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
    }

    public enum KeyCode { None, Tab, Escape, Space, Return }

    public static class Input
    {
        static bool Held(string name) { return Scene.S.held.Contains(name); }
        static bool Down(string name) { return Scene.S.held.Contains(name) && !Scene.S.previous.Contains(name); }

        public static bool GetButton(string buttonName) { return Held(buttonName); }
        public static bool GetButtonDown(string buttonName) { return Down(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !Held(buttonName) && Scene.S.previous.Contains(buttonName); }
        public static float GetAxis(string axisName) { return Scene.S.axes.TryGetValue(axisName, out float v) ? v : 0; }
        public static bool GetMouseButton(int button) { return Held("mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return Down("mouse" + button); }
        public static bool GetKeyDown(KeyCode key) { return Down(key.ToString()); }
        public static bool anyKeyDown { get { return Scene.S.held.Any(n => !Scene.S.previous.Contains(n)); } }
    }

    public static class Time
    {
        public static float time { get { return Scene.S.time; } }
        public static float deltaTime { get { return Scene.S.deltaTime; } }
        /// <summary>
        /// Nothing is smoothed here; this equals deltaTime, whereas Unity averages recent frame
        /// times.
        /// </summary>
        public static float smoothDeltaTime { get { return Scene.S.deltaTime; } }
        public static float timeScale { get { return Scene.S.timeScale; } set { if (value >= 0) Scene.S.timeScale = value; } }
        public static float fixedDeltaTime { get { return Scene.S.fixedDeltaTime; } set { Scene.S.fixedDeltaTime = value; } }
        public static float realtimeSinceStartup { get { return Scene.S.realtime; } }
        public static float timeSinceLevelLoad { get { return Scene.S.sinceLevelLoad; } }
        public static int frameCount { get { return Scene.S.frameCount; } }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Scene.S.loadedLevelName; } }
        public static int loadedLevel { get { return Scene.S.levelOrder.IndexOf(Scene.S.loadedLevelName); } }
        /// <summary>
        /// Fixed at false, whereas Unity reports true when the game runs in its web player.
        /// </summary>
        public static bool isWebPlayer { get { return false; } }
        public static int targetFrameRate { get { return Scene.S.targetFrameRate; } set { Scene.S.targetFrameRate = value; } }

        public static void LoadLevel(string name)
        {
            if (Scene.S.levels.ContainsKey(name) || Scene.S.levelOrder.Contains(name)) Scene.S.pendingLevel = name;
            else Debug.LogError("Level '" + name + "' is not in the build, so it could not be loaded.");
        }
        public static void Quit() { Scene.S.quit = true; }

        // No web page hosts the game here: calls are recorded and nothing answers.
        public static void ExternalCall(string functionName, params object[] args) { Scene.S.externalCalls.Add(new object[] { functionName }.Concat(args).ToArray()); }
        public static void ExternalEval(string script) { Scene.S.externalEvals.Add(script); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> Prefs { get { return Scene.S.prefs; } }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
    }

    public static class Debug
    {
        static void Write(string level, object message)
        {
            string line = level + (message == null ? "Null" : message.ToString());
            Scene.S.log.Add(line);
            if (Host.EchoLog) Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
    }

    public sealed class WaitForEndOfFrame { }

    public class WWWForm
    {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            ByteArrayContent part = new ByteArrayContent(contents);
            part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
            content.Add(part, fieldName, fileName);
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<(byte[], string)> request;

        public WWW(string url) { request = Fetch(() => client.GetAsync(url)); }

        public WWW(string url, WWWForm form) { request = Fetch(() => client.PostAsync(url, form.content)); }

        static async Task<(byte[], string)> Fetch(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                using HttpResponseMessage response = await send();
                byte[] body = await response.Content.ReadAsByteArrayAsync();
                return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                return (new byte[0], e.Message);
            }
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return isDone ? request.Result.Item2 : null; } }
        public byte[] bytes { get { return isDone ? request.Result.Item1 : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>
        /// Both flags are ignored and the clip only keeps this request, whereas Unity builds
        /// playable audio from the downloaded data.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream) { return new AudioClip { source = this }; }
    }
}
