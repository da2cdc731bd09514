// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and positions. A world position
// is the parent's world position plus the local one (rotation and scale do not move children here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Here the world rotation is just the local one, whereas Unity combines it with the
        /// parents' rotations.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            var world = position;
            bool before = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else PlayerLoop.RemoveRoot(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isAsset) PlayerLoop.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            PlayerLoop.ActiveChanged(gameObject, before);
        }

        public Transform Find(string n)
        {
            // This stub matches only direct children by exact name, whereas Unity's Find also
            // follows a path such as "a/b".
            foreach (var c in children) if (c.gameObject.name == n) return c;
            return null;
        }

        public void Rotate(float x, float y, float z) => localRotation = Quaternion.Euler(localRotation.eulerAngles + new Vector3(x, y, z));

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = value; }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        /// <summary>Corners of the rectangle around the world position, clockwise from bottom left.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            var p = position;
            float hx = sizeDelta.x / 2, hy = sizeDelta.y / 2;
            corners[0] = new Vector3(p.x - hx, p.y - hy, p.z);
            corners[1] = new Vector3(p.x - hx, p.y + hy, p.z);
            corners[2] = new Vector3(p.x + hx, p.y + hy, p.z);
            corners[3] = new Vector3(p.x + hx, p.y - hy, p.z);
        }
    }
}
