// Stands in for Unity's Instantiate: copies a GameObject tree with its components' fields, pointing references inside the tree at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;
        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };

        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject go = comp != null ? comp.gameObject : original as GameObject;
            if (go == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(go.transform, map);
            foreach (KeyValuePair<Object, Object> p in map.ToList())
                if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
            root.name = go.name + "(Clone)";
            foreach (Transform t in root.transform.Subtree().ToList())
                if (!t.gameObject.destroyed && t.gameObject.activeInHierarchy) Engine.Activate(t.gameObject);
            return map[original];
        }

        static GameObject CopyTree(Transform src, Dictionary<Object, Object> map)
        {
            GameObject s = src.gameObject;
            GameObject d = new GameObject(s.name);
            d.tag = s.tag;
            d.layer = s.layer;
            if (!s.activeSelf) d.SetActive(false);
            Transform dt = d.transform;
            dt.localPosition = src.localPosition;
            dt.localRotation = src.localRotation;
            dt.localScale = src.localScale;
            map[s] = d;
            map[src] = dt;
            foreach (Component c in s.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = d;
                d.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.children)
            {
                GameObject cd = CopyTree(child, map);
                cd.transform.SetParent(dt, false);
            }
            return d;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).enabled = sb.enabled;
            if (dst is Object && !(dst is Component)) ((Object)dst).name = ((Object)src).name;
            CopyFields(src, dst, map, 0);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            // Every instance field is copied, including private ones without SerializeField,
            // whereas Unity's Instantiate copies only serialized fields and leaves the rest at the
            // copy's initial values.
            for (Type t = src.GetType(); t != null && t != typeof(object) && !engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(src);
                    if (!Copyable(v)) continue;
                    f.SetValue(dst, CloneValue(v, map, depth));
                }
        }

        /// <summary>Plain-class values Unity would not serialize (dictionaries, sets, ...) keep the copy's own initial value.</summary>
        static bool Copyable(object v)
        {
            if (v == null || v is Object || v is string || v is Array || v.GetType().IsValueType || IsList(v.GetType())) return true;
            return IsSerializableClass(v.GetType());
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsSerializable && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (depth >= MaxDepth) return v;
            Array a = v as Array;
            if (a != null)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(v.GetType()))
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) copy.Add(CloneValue(e, map, depth + 1));
                return copy;
            }
            if (IsSerializableClass(v.GetType()))
            {
                Type t = v.GetType();
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
