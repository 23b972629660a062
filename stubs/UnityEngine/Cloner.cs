// Stand-in for the Unity engine's Instantiate copy: a deep copy of an object tree with its
// components and their serialized field values; references into the copied tree point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static GameObject Clone(GameObject source, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (var pair in map.ToList())
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                Component to = (Component)pair.Value;
                foreach (FieldInfo f in AssetFile.SerializedFields(from.GetType()))
                    f.SetValue(to, Remap(f.GetValue(from), map, 0));
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelfValue;
            Transform st = source.transform, t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (parent != null) t.SetParent(parent);
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponentSilently(c.GetType());
            foreach (Transform child in st.children)
                if (!child.destroyed) CopyTree(child.gameObject, t, map);
            return go;
        }

        private static object Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map, depth + 1), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map, depth + 1));
                    return newList;
            }
            Type type = value.GetType();
            // Unlike Unity, which copies nested serializable objects, this stub stops after a few
            // levels and returns the source instance, so deeper objects are shared with the
            // source.
            if (type.IsValueType || depth > 3) return value;
            if (!type.IsSerializable && !type.IsDefined(typeof(SerializableAttribute))) return value;
            object clone = type.GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(clone, Remap(f.GetValue(value), map, depth + 1));
            return clone;
        }
    }
}
