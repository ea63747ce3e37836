// Stand-in for the Unity engine: what Unity's serializer does for Instantiate and for new components,
// reduced to the fields that the scripts use. Serialized fields are public ones and [SerializeField]
// ones; references inside a copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3, Quaternion)? place)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            EngineHost.Build(() =>
            {
                clone = CopyTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                }
                Vector3 world = source.transform.position;
                if (parent != null)
                {
                    clone.transform.Attach(parent);
                    // Only the world position is kept here when worldSpace is true; Unity's
                    // instantiateInWorldSpace also keeps world rotation and scale, while this
                    // clone keeps the source's local ones.
                    if (worldSpace) clone.transform.position = world;
                }
                if (place != null)
                {
                    clone.transform.position = place.Value.Item1;
                    clone.transform.rotation = place.Value.Item2;
                }
            });
            return original is Component ? map[original] : clone;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { activeSelfFlag = source.activeSelfFlag };
            map[source] = go;
            if (source.transform is RectTransform r)
            {
                var rect = (RectTransform)go.AddComponent(typeof(RectTransform));
                rect.m_SizeDelta = r.m_SizeDelta;
                rect.m_OffsetMin = r.m_OffsetMin;
                rect.m_OffsetMax = r.m_OffsetMax;
            }
            Transform t = go.transform;
            t.m_LocalPosition = source.transform.m_LocalPosition;
            t.m_LocalRotation = source.transform.m_LocalRotation;
            t.m_LocalScale = source.transform.m_LocalScale;
            map[source.transform] = t;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(t);
            }
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (!Serializable(f.FieldType)) continue;
                f.SetValue(to, CloneValue(f.GetValue(from), map));
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any struct counts as serializable here, while Unity copies only its own value types
            // and structs marked [Serializable].
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) || typeof(UnityEventBase).IsAssignableFrom(t);
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            // Listeners added at run time are not serialized.
            if (value is UnityEventBase) return Activator.CreateInstance(t);
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            object result = RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, result, map);
            return result;
        }

        /// <summary>Serialized arrays, lists and [Serializable] classes of a new object start empty, not null.</summary>
        internal static void InitSerialized(object target, int depth = 0)
        {
            // Nesting stops after six levels here; Unity's serializer goes ten levels deep.
            if (depth > 5) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(target, Activator.CreateInstance(t));
                }
                else if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    InitSerialized(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }
    }
}
