// Stand-in for Unity's serialization of scene objects and prefabs (the engine is not available
// here). A component added to an object gets what a scene holds for its unassigned serialized
// fields: a blank placeholder for each engine object (GameObject, Text, Image, Sprite...), empty
// lists and arrays, new [Serializable] classes. Fields of the game's own component types stay
// empty: the game's start connects them. Instantiate copies an object, its children and their
// components with their serialized values, pointing references inside the copy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            // Nested lists and arrays count as serialized in this stub, while Unity serializes
            // neither a list of lists nor an array of arrays.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute));
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        internal static void FillFields(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
                if (f.GetValue(c) == null) f.SetValue(c, Blank(f.FieldType, f.Name, c.gameObject));
        }

        static object Blank(Type t, string name, GameObject owner)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t))
                return IsEngineType(t) && !t.IsAbstract ? Placeholder(t, name, owner) : null;
            if (t.IsClass && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var value = Activator.CreateInstance(t);
                // Only public fields of a new [Serializable] value are filled here, so private
                // [SerializeField] ones stay null, whereas Unity also creates those.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (f.GetValue(value) == null && Serializable(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(value, Blank(f.FieldType, f.Name, owner));
                return value;
            }
            return null;
        }

        /// <summary>A blank object for a field the scene would have filled; objects are children of the owner.</summary>
        static object Placeholder(Type t, string name, GameObject owner)
        {
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = new GameObject(name, owner.isAsset) { isPlaceholder = true };
                go.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
                var component = go.AddComponent(t);
                // A blank collider has no shape: nothing is hit through it.
                if (component is Collider2D collider) collider.enabled = false;
                return component;
            }
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        /// <summary>Copies an object with its children and components, as Instantiate does.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform))
                    foreach (var f in AllFields(c.GetType())) Remap(c, f, map);
            foreach (var o in map.Values) if (o is GameObject g) g.isAsset = false;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            else PlayerLoop.AddRoot(copy);
            PlayerLoop.ActiveChanged(copy, false);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name + (map.Count == 0 ? "(Clone)" : ""), true)
            {
                isPlaceholder = src.isPlaceholder, activeFlag = src.activeFlag
            };
            map[src] = go;
            map[src.transform] = go.transform;
            var st = (RectTransform)src.transform;
            var t = (RectTransform)go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale; t.sizeDelta = st.sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                var fields = IsEngineType(c.GetType()) ? AllFields(c.GetType()) : SerializedFields(c.GetType());
                foreach (var f in fields) f.SetValue(nc, Copy(f.GetValue(c)));
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsInitOnly) yield return f;
        }

        static object Copy(object value)
        {
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Copy(item));
                return copy;
            }
            // This stub copies arrays shallowly, so [Serializable] class elements are shared with
            // the source, whereas Unity's Instantiate gives the copy its own elements.
            if (value is Array array) return array.Clone();
            if (value != null && !(value is Object) && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute)) && !(value is string))
            {
                var copy = Activator.CreateInstance(value.GetType(), true);
                foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(copy, Copy(f.GetValue(value)));
                return copy;
            }
            return value;
        }

        static void Remap(Component c, FieldInfo f, Dictionary<Object, Object> map)
        {
            var value = f.GetValue(c);
            // This stub points only single fields and list items at the copies and leaves
            // references inside arrays on the originals, whereas Unity remaps those too.
            if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            else if (value is IList list && !(value is Array))
                for (int i = 0; i < list.Count; i++)
                    if (list[i] is Object e && map.TryGetValue(e, out var m)) list[i] = m;
        }
    }
}
