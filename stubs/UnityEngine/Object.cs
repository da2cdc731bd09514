// Stand-in for UnityEngine.Object (the engine is not available here): names, Unity's "destroyed
// equals null" comparison, Destroy, Instantiate and the scene queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
            if (aNull && bNull) return true;
            if (bNull) return a.destroyed;
            if (aNull) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => name ?? GetType().Name;

        /// <summary>Destroyed at the end of the frame (or after t seconds of game time).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => PlayerLoop.DestroyNow(obj);

        [Obsolete("use Object.Destroy")]
        public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go) return (T)(Object)Serialization.Clone(go, parent);
            if (original is Component c)
            {
                var copy = Serialization.Clone(c.gameObject, parent);
                return (T)(Object)copy.components[c.gameObject.components.IndexOf(c)];
            }
            // Here any other object gets a shallow field copy that keeps its name. Unity names an
            // instantiated copy with "(Clone)" appended.
            return (T)original.MemberwiseClone();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = Instantiate(original, parent);
            var go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>The components of that type on active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        /// <summary>
        /// Only components on scene objects are searched, so GameObject or a non-component type
        /// finds nothing, unlike Unity.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var result = new List<Object>();
            foreach (var go in PlayerLoop.SceneObjects())
                if (includeInactive || go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (type.IsInstanceOfType(c) && c) result.Add(c);
            return result.ToArray();
        }
    }
}
