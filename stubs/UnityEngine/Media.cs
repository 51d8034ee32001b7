// Stand-in for the game engine's rendering, audio and screen types: they record what the
// game sets instead of drawing or playing it. Not the engine itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;
        public float[] layerCullDistances = new float[32];

        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

        public static Camera main
        {
            get
            {
                return Scene.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + v.x / (v.z * h * aspect) / 2, 0.5f + v.y / (v.z * h) / 2, v.z);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material() { }
        public Material(Material source) { properties = new Dictionary<string, object>(source.properties); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string property, Color value) { properties[property] = value; }
        public Color GetColor(string property) { return properties.TryGetValue(property, out object v) ? (Color)v : Color.white; }
        public Vector2 GetTextureOffset(string property) { return properties.TryGetValue(property + "/offset", out object v) ? (Vector2)v : Vector2.zero; }
        public void SetTextureOffset(string property, Vector2 offset) { properties[property + "/offset"] = offset; }
        public void SetTextureScale(string property, Vector2 scale) { properties[property + "/scale"] = scale; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material instance;

        /// <summary>
        /// The first read makes a new empty material whose colour reads as white, where Unity
        /// returns a copy of the renderer's shared material.
        /// </summary>
        public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            // An index past the end grows the array here, where Unity reports the index as out of
            // bounds unless the position count was raised first.
            if (index >= positions.Length) Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
        public float range = 10;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIElement : Behaviour { }

    public class GUIText : GUIElement
    {
        public string text = "";
        public Vector2 pixelOffset;
        Material instance = new Material();

        public Material material { get { return instance; } set { instance = value; } }
    }

    public class GUITexture : GUIElement
    {
        public Rect pixelInset;
        public Texture texture;
    }

    public class GUISkin : Object { }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        public readonly int width, height;
        readonly byte[] pixels;

        /// <summary>
        /// The format and mipmap arguments are ignored and every pixel takes three bytes, where
        /// Unity lays out the data by the format given.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        // The screen is never drawn here, so what is read back is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Array.Clear(pixels, 0, pixels.Length);
        }

        /// <summary>
        /// Does nothing here; in Unity it uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int row = height - 1; row >= 0; row--)
                {
                    z.WriteByte(0);
                    z.Write(pixels, row * width * 3, width * 3);
                }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] buffer, int at, int value)
        {
            for (int i = 0; i < 4; i++) buffer[at + i] = (byte)(value >> (24 - 8 * i));
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(tail);
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10;
        public bool enableEmission = true;
        public Color startColor = Color.white;
        public float startLifetime = 5;
        public float duration = 5;
        public bool loop = true;
        float age, pending;
        List<float> ages = new List<float>();

        public int particleCount { get { return ages.Count; } }

        internal void Simulate(float dt)
        {
            age += dt;
            for (int i = 0; i < ages.Count; i++) ages[i] += dt;
            ages.RemoveAll(a => a >= startLifetime);
            if (!enableEmission || (!loop && age > duration)) return;
            pending += emissionRate * dt;
            for (; pending >= 1; pending--) ages.Add(0);
        }
    }

    public class AudioClip : Object
    {
        internal WWW source;

        public bool isReadyToPlay { get { return source == null || (source.isDone && source.error == null); } }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float pitch = 1;
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool isPlaying;
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        // Recorded for the host: how often Play started the clip from its beginning.
        public int plays;

        public void Play() { isPlaying = true; plays++; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        /// <summary>
        /// volumeScale is ignored and the clip is only recorded, where Unity plays it once, scaled
        /// by that factor.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
    }

    public static class Screen
    {
        public static int width { get { return Scene.S.screenWidth; } }
        public static int height { get { return Scene.S.screenHeight; } }
        public static bool fullScreen { get { return Scene.S.fullScreen; } set { Scene.S.fullScreen = value; } }
        public static bool showCursor { get { return Scene.S.showCursor; } set { Scene.S.showCursor = value; } }
        public static bool lockCursor { get { return Scene.S.lockCursor; } set { Scene.S.lockCursor = value; } }

        public static Resolution[] resolutions
        {
            get
            {
                // A fixed list, where Unity reports the modes the display supports.
                return new[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1024, height = 768 }, new Resolution { width = 1920, height = 1080 } };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Host.ScreenSize(width, height);
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// A quality level sets only pixel lights and antialiasing from these fixed tables, and the
        /// names are fixed too, where Unity applies the project's own levels.
        /// </summary>
        static readonly int[] presetLights = { 0, 0, 1, 2, 3, 4 };
        static readonly int[] presetAntiAliasing = { 0, 0, 0, 2, 4, 8 };

        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int pixelLightCount { get { return Scene.S.pixelLights; } set { Scene.S.pixelLights = value; } }
        public static int antiAliasing { get { return Scene.S.antiAliasing; } set { Scene.S.antiAliasing = value; } }

        public static int GetQualityLevel() { return Scene.S.quality; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            Scene.S.quality = Math.Max(0, Math.Min(index, presetLights.Length - 1));
            pixelLightCount = presetLights[Scene.S.quality];
            antiAliasing = presetAntiAliasing[Scene.S.quality];
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed value, where Unity reports the level of the graphics hardware.
        /// </summary>
        public static int graphicsShaderLevel { get { return 30; } }
    }
}
