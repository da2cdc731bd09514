// Stand-in for UnityEngine.Input, Screen, Camera and BoxCollider2D. There is no device: the host
// sets the touches (the first also moves the mouse, as Unity's touch-as-mouse does) and the key pressed. The
// screen is a fixed portrait size; the camera is orthographic, so screen, viewport and world
// points convert by arithmetic.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static readonly List<Touch> current = new List<Touch>();
        static bool buttonHeld, buttonDown, buttonUp;
        static KeyCode keyDown;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Count;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetMouseButton(int button) => button == 0 && buttonHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyDown;

        /// <summary>Host: the key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key) => keyDown = key;

        /// <summary>Host: the fingers at these screen points in the next frame; a new one goes down, a known one moves.</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                bool known = i < current.Count;
                var t = new Touch { fingerId = i, position = positions[i], deltaPosition = known ? positions[i] - current[i].position : Vector2.zero };
                t.phase = !known ? TouchPhase.Began : t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                if (known) current[i] = t; else current.Add(t);
            }
            mousePosition = positions[0];
            buttonDown = !buttonHeld;
            buttonHeld = true;
        }

        /// <summary>Host: every finger lifts in the next frame.</summary>
        public static void EndTouch()
        {
            for (int i = 0; i < current.Count; i++)
            {
                var t = current[i];
                t.phase = TouchPhase.Ended;
                t.deltaPosition = Vector2.zero;
                current[i] = t;
            }
            buttonUp = buttonHeld;
            buttonHeld = false;
        }

        internal static void EndFrame()
        {
            buttonDown = buttonUp = false;
            keyDown = KeyCode.None;
            current.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < current.Count; i++)
            {
                var t = current[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                current[i] = t;
            }
        }

        internal static void Reset()
        {
            current.Clear();
            buttonHeld = buttonDown = buttonUp = false;
            keyDown = KeyCode.None;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>Half the height of the view in world units.</summary>
        public float orthographicSize = 5f;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (p.y - c.y) / UnitsPerPixel + pixelHeight / 2f, p.z - c.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var s = WorldToScreenPoint(p);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public bool OverlapPoint(Vector2 point)
        {
            var p = transform.position;
            var s = transform.localScale;
            float hx = size.x * s.x / 2, hy = size.y * s.y / 2;
            float cx = p.x + offset.x, cy = p.y + offset.y;
            return point.x >= cx - hx && point.x <= cx + hx && point.y >= cy - hy && point.y <= cy + hy;
        }
    }
}
