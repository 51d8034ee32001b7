// Stand-in for the scripting-runtime helpers the game's compiled scripts call
// (UnityScript.Lang) and for the image-effect components, of which only
// `enabled` is used. Not the real runtime or effects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public int length { get { return items.Count; } }

        public void Add(object value) { items.Add(value); }

        public int Push(object value)
        {
            items.Add(value);
            return items.Count;
        }

        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
            return result;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public static class UnityRuntimeServices
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public;

        public static object GetProperty(object target, string name)
        {
            Type t = target.GetType();
            if (t.GetProperty(name, Flags) is PropertyInfo p) return p.GetValue(target);
            if (t.GetField(name, Flags) is FieldInfo f) return f.GetValue(target);
            throw new MissingMemberException(t.Name, name);
        }
    }
}

/// <summary>
/// These bodies are empty, so enabling one changes no rendered image, unlike the engine's
/// image-effect scripts of the same names.
/// </summary>
public class Bloom : MonoBehaviour { }
public class CameraMotionBlur : MonoBehaviour { }
public class ColorCorrectionLut : MonoBehaviour { }
public class Vignetting : MonoBehaviour { }
public class AntialiasingAsPostEffect : MonoBehaviour { }
