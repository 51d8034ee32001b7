// Stand-in for the scripting-runtime helpers the game's compiled scripts call
// (UnityScript.Lang, Boo.Lang.Runtime) and for the image-effect components, of which only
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

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static System.Array AddArrays(Type elementType, System.Array lhs, System.Array rhs)
        {
            System.Array result = System.Array.CreateInstance(elementType, lhs.Length + rhs.Length);
            System.Array.Copy(lhs, result, lhs.Length);
            System.Array.Copy(rhs, 0, result, lhs.Length, rhs.Length);
            return result;
        }

        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }

        public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

        static bool IsNumber(object o) { return o is IConvertible && !(o is string) && !(o is bool); }

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null) return lhs == rhs;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        public static void SetProperty(object target, string name, object value)
        {
            Type t = target.GetType();
            if (t.GetProperty(name) is PropertyInfo p) p.SetValue(target, value);
            else if (t.GetField(name) is FieldInfo f) f.SetValue(target, value);
            else throw new MissingMemberException(t.Name, name);
        }

        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is UnityEngine.Object o) return o;
            if (IsNumber(value)) return Convert.ToDouble(value) != 0;
            return true;
        }

        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs);
            switch (operatorName)
            {
                case "op_GreaterThan": return a > b;
                case "op_LessThan": return a < b;
                case "op_GreaterThanOrEqual": return a >= b;
                case "op_LessThanOrEqual": return a <= b;
                default: throw new MissingMethodException(operatorName);
            }
        }
    }
}

public class Bloom : MonoBehaviour { }
public class CameraMotionBlur : MonoBehaviour { }
public class ColorCorrectionLut : MonoBehaviour { }
public class Vignetting : MonoBehaviour { }
public class AntialiasingAsPostEffect : MonoBehaviour { }
