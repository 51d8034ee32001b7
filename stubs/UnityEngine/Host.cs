// Host side of the engine stand-in: what the engine's editor and player would give the game.
// A test or the example resets the engine, builds prefabs and levels, sets input, queues GUI
// actions, runs frames and reads what was drawn, logged and called out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public record GuiItem(string Kind, Rect Rect, string Text);

        // Clears the whole engine: scene, time, input, GUI, PlayerPrefs, log, levels and screen.
        public static void Reset(int seed = 1)
        {
            Scene.S = new EngineState { random = new System.Random(seed) };
        }

        // An asset object: not in the scene, runs no scripts, only copied by Instantiate.
        public static GameObject Prefab(string name)
        {
            Scene.makingPrefab = true;
            try { return new GameObject(name); }
            finally { Scene.makingPrefab = false; }
        }

        public static void Frame(float dt = 0.02f) { Scene.Frame(dt); }

        public static void Frames(int count, float dt = 0.02f)
        {
            for (int i = 0; i < count; i++) Scene.Frame(dt);
        }

        // Buttons, keys (KeyCode names) and mouse buttons ("mouse0", "mouse1") held from the next frame.
        public static void Hold(string name) { Scene.S.wanted.Add(name); }
        public static void Release(string name) { Scene.S.wanted.Remove(name); }
        public static void Press(string name) { Scene.S.wanted.Add(name); Scene.S.pressOnce.Add(name); }
        public static void Axis(string name, float value) { Scene.S.axes[name] = value; }

        // A click on the button or toggle with this text in the next GUI pass.
        public static void Click(string text) { Scene.S.clicks.Add(text); }

        // The value the n-th HorizontalSlider, TextField or TextArea returns in the next GUI pass.
        public static void Queue(string kind, int n, object value) { Scene.S.queued[(kind, n)] = value; }

        public static IReadOnlyList<GuiItem> Drawn { get { return Scene.S.drawn; } }
        public static IReadOnlyList<string> Log { get { return Scene.S.log; } }
        // Whether Debug also writes each line to the console (a host printing Log itself turns it off).
        public static bool EchoLog { get; set; } = true;
        public static IReadOnlyList<object[]> ExternalCalls { get { return Scene.S.externalCalls; } }
        public static IReadOnlyList<string> ExternalEvals { get { return Scene.S.externalEvals; } }
        public static bool QuitRequested { get { return Scene.S.quit; } }

        public static void Level(string name, Action build) { Scene.S.levels[name] = build; }
        public static void LevelOrder(params string[] names) { Scene.S.levelOrder = names.ToList(); }
        public static void LoadLevel(string name) { Scene.LoadLevel(name); }

        public static void ScreenSize(int width, int height)
        {
            Scene.S.screenWidth = width;
            Scene.S.screenHeight = height;
        }

        public static void LoadPrefs(string path)
        {
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t', 3);
                if (p.Length < 3) continue;
                string value = Uri.UnescapeDataString(p[2]);
                Scene.S.prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                    : p[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
            }
        }

        public static void SavePrefs(string path)
        {
            File.WriteAllLines(path, Scene.S.prefs.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
    }
}
