// Stand-in for the Unity engine: Instantiate, which clones a whole GameObject tree with its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Clones objects as Instantiate does: every GameObject below the original with its components,
    /// copying the fields Unity serializes (public and [SerializeField]; every field of an engine
    /// component) and pointing references inside the tree at the clones.
    /// </summary>
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> place)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            bool asset = parent != null && parent.root.gameObject.isAsset;
            var root = CloneTree(go, map, asset);
            foreach (var pair in map.ToList())
                if (!(pair.Key is GameObject)) CopyFields(pair.Key, pair.Value, map);
            root.name = go.name + "(Clone)";

            var t = root.transform;
            bool active = root.active;
            root.active = false;
            if (parent != null)
            {
                t.SetParent(parent, false);
                if (worldPositionStays) { t.position = go.transform.position; t.rotation = go.transform.rotation; }
            }
            if (place != null) { t.position = place.Item1; t.rotation = place.Item2; }
            if (active && !asset)
            {
                root.active = true;
                if (root.activeInHierarchy) Runtime.HierarchyActiveChanged(root, true);
            }
            else root.active = active;
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, bool asset)
        {
            var clone = new GameObject(source.name, asset);
            clone.active = source.active;
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childClone = CloneTree(child.gameObject, map, asset);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        static bool IsEngineType(Type t) { return t.Assembly == engine; }

        /// <summary>
        /// Gives each serialized field left null a blank value, as a scene or prefab file never holds
        /// null there: "" for text, an empty array or list, a new instance of a [Serializable] class.
        /// </summary>
        internal static void FillSerialized(object obj)
        {
            if (IsEngineType(obj.GetType())) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(obj) != null || !Serializable(t) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                object blank = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
                f.SetValue(obj, blank);
                if (!(blank is string) && !(blank is Array) && !(blank is IList)) FillSerialized(blank);
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (IsEngineType(t) ? t == typeof(Transform) && (f.Name == "parentTransform" || f.Name == "children")
                        : !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    yield return f;
                }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                if (!Serializable(f.FieldType)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
            }
        }

        static bool Serializable(Type t)
        {
            // Any struct counts as serializable here and is copied whole, while Unity serializes a
            // custom struct only when it is marked [Serializable] and otherwise does not copy it
            // into the clone.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            // A null string, array, list or [Serializable] class value stays null in the copy
            // here, whereas Unity's Instantiate, which goes through serialization, gives the clone
            // a blank one instead.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var vt = value.GetType();
            if (vt.IsValueType || value is string) return value;
            if (value is UnityEventBase e)
            {
                var copy = (UnityEventBase)Activator.CreateInstance(vt);
                foreach (var call in e.persistent)
                    copy.persistent.Add(call.Target is Object t && map.TryGetValue(t, out var target) ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call);
                return copy;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), vt.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(vt);
                foreach (var item in list) copy.Add(CopyValue(item, vt.GetGenericArguments()[0], map));
                return copy;
            }
            var obj = Activator.CreateInstance(vt, true);
            CopyFields(value, obj, map);
            return obj;
        }
    }
}
