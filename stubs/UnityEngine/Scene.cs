// Stand-in for the game engine's player loop: scene registry, Instantiate, deferred Destroy,
// the frame order, coroutines and level loading. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Everything the engine keeps between frames; Host.Reset replaces it whole.
    class EngineState
    {
        public readonly List<GameObject> objects = new List<GameObject>();
        public readonly List<Object> pendingDestroy = new List<Object>();
        public readonly List<Routine> routines = new List<Routine>();
        public float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f, realtime, sinceLevelLoad;
        public int frameCount;
        public HashSet<string> wanted = new HashSet<string>(), held = new HashSet<string>(), previous = new HashSet<string>(), pressOnce = new HashSet<string>();
        public readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public readonly List<Host.GuiItem> drawn = new List<Host.GuiItem>(), drawing = new List<Host.GuiItem>();
        public readonly HashSet<string> clicks = new HashSet<string>(), clicking = new HashSet<string>();
        public readonly Dictionary<(string, int), object> queued = new Dictionary<(string, int), object>(), applying = new Dictionary<(string, int), object>();
        public readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public readonly List<string> log = new List<string>();
        public readonly List<object[]> externalCalls = new List<object[]>();
        public readonly List<string> externalEvals = new List<string>();
        public readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public List<string> levelOrder = new List<string>();
        public string loadedLevelName = "", pendingLevel;
        public bool quit;
        public int targetFrameRate = -1, screenWidth = 1024, screenHeight = 768, quality = 3, pixelLights = 2, antiAliasing, solverIterations = 6;
        public bool fullScreen, showCursor = true, lockCursor;
        public readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        public HashSet<(int, int)> touching = new HashSet<(int, int)>(), triggering = new HashSet<(int, int)>();
        /// <summary>
        /// Seeded with a fixed 1, so every run draws the same sequence, whereas Unity's Random
        /// starts from a different seed each run.
        /// </summary>
        public System.Random random = new System.Random(1);
    }

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public int frame;
        public bool endOfFrame;
        public WWW www;
    }

    static class Scene
    {
        internal static EngineState S = new EngineState();
        internal static bool makingPrefab;

        internal static List<GameObject> objects { get { return S.objects; } }
        internal static List<Object> pendingDestroy { get { return S.pendingDestroy; } }

        internal static List<GameObject> Live() { return S.objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList(); }

        internal static void MakePrefab(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                t.gameObject.isPrefab = true;
                S.objects.Remove(t.gameObject);
            }
        }

        internal static void RunAwake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
                if (t.gameObject.InScene && t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components.ToList()) RunAwake(c);
        }

        static void Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = Messages.Find(mb.GetType(), method, 0);
            if (m != null && m.GetParameters().Length == 0) Messages.Invoke(mb, m, null);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasMaking = makingPrefab;
            makingPrefab = false;
            GameObject root = CloneTree(source, null, map);
            makingPrefab = wasMaking;
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            if (root.activeInHierarchy) AwakeTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.selfActive = source.selfActive;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) t.AttachUnder(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType());
                made.Attach(copy);
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, t, map);
            return copy;
        }

        /// <summary>
        /// For script types only public fields are copied and private ones never are. Unity copies
        /// serialized fields instead, which include private fields marked SerializeField and leave
        /// out public fields it cannot serialize.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType || f.IsPublic) f.SetValue(to, CopyValue(f.GetValue(from), map, engineType));
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool engineType)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : engineType && o is Material m ? new Material(m) : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, engineType), i);
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
            return value;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Advance(new Routine { owner = owner, body = body });
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
                return;
            }
            r.frame = S.frameCount;
            // Only WaitForEndOfFrame and WWW change when the routine resumes. Any other yielded
            // value, such as a WaitForSeconds, waits one frame, whereas Unity waits out the time.
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.www = r.body.Current as WWW;
            S.routines.Add(r);
        }

        static void ResumeRoutines(bool endOfFrame)
        {
            foreach (Routine r in S.routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { S.routines.Remove(r); continue; }
                if (r.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && (r.www != null ? !r.www.isDone : r.frame >= S.frameCount)) continue;
                S.routines.Remove(r);
                Advance(r);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return S.objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.Alive && mb.enabled && mb.gameObject.InScene && mb.gameObject.activeInHierarchy;
        }

        static void Pass(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Runs(mb)) Call(mb, method);
        }

        internal static void Frame(float dt)
        {
            S.frameCount++;
            S.deltaTime = dt * S.timeScale;
            S.time += S.deltaTime;
            S.sinceLevelLoad += S.deltaTime;
            S.realtime += dt;
            S.previous = S.held;
            S.held = new HashSet<string>(S.wanted);
            S.wanted.ExceptWith(S.pressOnce);
            S.pressOnce.Clear();

            // A single physics step gets the frame's whole scaled delta, unlike Unity, which steps
            // physics in fixedDeltaTime increments.
            if (S.deltaTime > 0) Physics.Step(S.deltaTime);
            foreach (GameObject go in Live())
                foreach (ParticleSystem ps in go.components.OfType<ParticleSystem>()) ps.Simulate(S.deltaTime);

            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            Pass("Update");
            ResumeRoutines(false);
            Pass("LateUpdate");

            S.applying.Clear();
            foreach (KeyValuePair<(string, int), object> q in S.queued) S.applying[q.Key] = q.Value;
            S.queued.Clear();
            S.clicking.Clear();
            S.clicking.UnionWith(S.clicks);
            S.clicks.Clear();
            S.drawing.Clear();
            GUI.BeginPass();
            // OnGUI runs once per frame here, whereas Unity calls it several times per frame, once
            // for layout and again for each event such as a repaint.
            Pass("OnGUI");
            S.drawn.Clear();
            S.drawn.AddRange(S.drawing);

            ResumeRoutines(true);
            DestroyPending();
            if (S.pendingLevel != null)
            {
                string level = S.pendingLevel;
                S.pendingLevel = null;
                LoadLevel(level);
            }
        }

        /// <summary>
        /// Objects destroyed here get no OnDisable or OnDestroy call, unlike in Unity.
        /// </summary>
        internal static void DestroyPending()
        {
            foreach (Object o in S.pendingDestroy.ToList())
            {
                if (o is GameObject go) DestroyTree(go);
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else o.destroyed = true;
            }
            S.pendingDestroy.Clear();
        }

        static void DestroyTree(GameObject go)
        {
            go.transform.Unparent();
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
                S.objects.Remove(t.gameObject);
            }
        }

        internal static void LoadLevel(string name)
        {
            foreach (GameObject go in S.objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyTree(go);
            List<GameObject> survivors = S.objects.ToList();
            S.loadedLevelName = name;
            S.sinceLevelLoad = 0;
            if (S.levels.TryGetValue(name, out Action build)) build();
            int index = S.levelOrder.IndexOf(name);
            foreach (GameObject go in survivors)
                if (!go.destroyed && go.activeInHierarchy) Messages.Deliver(go, "OnLevelWasLoaded", index, true);
        }
    }
}
