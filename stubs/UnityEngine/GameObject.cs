// Stand-in for UnityEngine.GameObject: a named holder of components in a transform hierarchy, with
// Unity's active state. Placeholder objects stand for scene objects and prefabs that are not
// available here: asked for a component they lack, they add it, as the missing prefab held it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        /// <summary>Blank stand-in for a scene object or prefab the engine cannot load.</summary>
        internal bool isPlaceholder;
        /// <summary>A prefab asset (Resources.Load): not in the scene, never active.</summary>
        internal bool isAsset;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            var t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            if (!asset) PlayerLoop.AddRoot(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset) return false;
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            PlayerLoop.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Serialization.FillFields(c);
            if (c is MonoBehaviour mb && activeInHierarchy) PlayerLoop.Activate(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return Answer<T>();
        }

        /// <summary>On this object and its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            foreach (var c in Collect<T>()) return c;
            return Answer<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = Collect<T>();
            if (found.Count == 0 && isPlaceholder) found.Add(Answer<T>());
            return found.ToArray();
        }

        List<T> Collect<T>()
        {
            var found = new List<T>();
            Walk(this, found);
            return found;
        }

        static void Walk<T>(GameObject go, List<T> found)
        {
            if (!go.activeFlag) return;
            foreach (var c in go.components) if (c is T t && !c.destroyed) found.Add(t);
            foreach (var child in go.transform.children) Walk(child.gameObject, found);
        }

        T Answer<T>()
        {
            if (!isPlaceholder || destroyed || !typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T).IsAbstract)
                return default;
            return (T)(object)AddComponent(typeof(T));
        }

        /// <summary>Calls the named method on every component of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                PlayerLoop.Send(c, methodName, value == null ? null : new[] { value });
        }

        public static GameObject Find(string name)
        {
            foreach (var go in PlayerLoop.SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
