// Stand-in for Unity's player loop (the engine is not available here). The host calls Frame for each
// frame: deferred callbacks, the touch's OnMouseDown/Drag/Up, Start, Update, coroutines, end of
// frame, then the destroys of that frame. Messages are found by name, as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
        static readonly List<Action> deferred = new List<Action>();
        static readonly List<(Action action, double at)> timed = new List<(Action, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static GameObject mouseTarget;

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            var calls = deferred.ToArray();
            deferred.Clear();
            foreach (var call in calls) Guard(call);
            foreach (var entry in timed.ToArray())
                if (entry.at <= Time.timeAsDouble)
                {
                    timed.Remove(entry);
                    Guard(entry.action);
                }

            DispatchMouse();

            foreach (var mb in behaviours.ToArray())
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    // A Start declared as IEnumerator is invoked, but its returned enumerator is
                    // dropped, so its body never runs here. Unity runs such a Start as a
                    // coroutine.
                    Send(mb, "Start", null);
                }
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "Update", null);

            foreach (var co in coroutines.ToArray())
                if (!co.done && !co.endOfFrame && Time.timeAsDouble >= co.resumeAt) Step(co);
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.endOfFrame) Step(co);
            coroutines.RemoveAll(c => c.done);

            foreach (var entry in pendingDestroys.ToArray())
                if (entry.at <= Time.timeAsDouble)
                {
                    pendingDestroys.Remove(entry);
                    DestroyNow(entry.obj);
                }
            Input.EndFrame();
        }

        /// <summary>Runs frames of deltaTime until seconds of game time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (double end = Time.timeAsDouble + seconds - deltaTime / 2; Time.timeAsDouble < end;) Frame(deltaTime);
        }

        /// <summary>A touch at a screen point: down in one frame, up in the next.</summary>
        public static void Tap(float x, float y, float deltaTime = 1f / 30f) => Touches(new[] { new Vector2(x, y) }, new[] { new Vector2(x, y) }, 0, deltaTime);

        /// <summary>One finger down at (x1, y1), moved over a few frames to (x2, y2), then lifted.</summary>
        public static void Drag(float x1, float y1, float x2, float y2, float deltaTime = 1f / 30f)
            => Touches(new[] { new Vector2(x1, y1) }, new[] { new Vector2(x2, y2) }, 5, deltaTime);

        /// <summary>Two fingers about (x, y) whose distance goes from d1 to d2 pixels over a few frames, then lifted.</summary>
        public static void Pinch(float x, float y, float d1, float d2, float deltaTime = 1f / 30f)
            => Touches(new[] { new Vector2(x - d1 / 2, y), new Vector2(x + d1 / 2, y) }, new[] { new Vector2(x - d2 / 2, y), new Vector2(x + d2 / 2, y) }, 5, deltaTime);

        static void Touches(Vector2[] from, Vector2[] to, int steps, float deltaTime)
        {
            for (int step = 0; step <= steps; step++)
            {
                Input.SetTouches(from.Select((p, i) => p + (to[i] - p) * (steps == 0 ? 1 : (float)step / steps)).ToArray());
                Frame(deltaTime);
            }
            Input.EndTouch();
            Frame(deltaTime);
        }

        /// <summary>Calls the action at the start of the next frame, as an asynchronous callback would arrive.</summary>
        public static void Post(Action action) => deferred.Add(action);

        /// <summary>Calls the action at the start of the first frame after delay seconds of game time.</summary>
        public static void Post(Action action, float delay) => timed.Add((action, Time.timeAsDouble + delay));

        public static void Pause(bool paused)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled) Send(mb, "OnApplicationPause", new object[] { paused });
        }

        /// <summary>The app leaves the foreground (paused, as a phone does) and quits.</summary>
        public static void Quit()
        {
            Pause(true);
            // No OnDisable or OnDestroy follows here, and the scene objects stay alive. Unity
            // tears the scene down after OnApplicationQuit and sends both messages.
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed) Send(mb, "OnApplicationQuit", null);
        }

        /// <summary>Unloads the scene: every object is gone, time and input start again.</summary>
        public static void Reset()
        {
            // Objects are only marked destroyed here, with no OnDisable or OnDestroy sent. Unity
            // sends both messages when a scene unloads.
            foreach (var go in SceneObjects()) MarkDestroyed(go);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            deferred.Clear();
            timed.Clear();
            mouseTarget = null;
            Time.Reset();
            Input.Reset();
            Application.isQuitting = false;
            Resources.Reset();
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        /// <summary>Every object of the scene, active or not, depth first.</summary>
        internal static List<GameObject> SceneObjects()
        {
            var all = new List<GameObject>();
            foreach (var root in roots.ToArray()) Collect(root, all);
            return all;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children) Collect(child.gameObject, all);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!behaviours.Contains(mb)) behaviours.Add(mb);
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake", null);
            }
            if (mb.enabled && !mb.onEnabledCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.onEnabledCalled = true;
                Send(mb, "OnEnable", null);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (!mb.onEnabledCalled) return;
            mb.onEnabledCalled = false;
            Send(mb, "OnDisable", null);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Activate(mb);
            else if (mb.onEnabledCalled)
            {
                mb.onEnabledCalled = false;
                Send(mb, "OnDisable", null);
            }
        }

        /// <summary>Sends OnEnable/OnDisable (and a first Awake) below an object whose active state changed.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            var affected = new List<MonoBehaviour>();
            Affected(go, affected, true);
            foreach (var mb in affected)
            {
                if (now && mb.gameObject.activeInHierarchy) Activate(mb);
                else if (!now) Deactivate(mb);
            }
        }

        static void Affected(GameObject go, List<MonoBehaviour> list, bool top)
        {
            if (!top && !go.activeFlag) return;
            foreach (var c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
            foreach (var child in go.transform.children.ToArray()) Affected(child.gameObject, list, false);
        }

        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroys.Add((obj, Time.timeAsDouble + t));

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var list = new List<MonoBehaviour>();
                Affected(go, list, true);
                foreach (var mb in list)
                {
                    if (mb.gameObject.activeInHierarchy) Deactivate(mb);
                    if (mb.awoken) Send(mb, "OnDestroy", null);
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                else roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform destroys its whole GameObject in this stub. Unity refuses
                // to destroy a Transform component and logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.gameObject.activeInHierarchy) Deactivate(mb);
                    if (mb.awoken) Send(mb, "OnDestroy", null);
                    behaviours.Remove(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { behaviours.Remove(mb); StopCoroutines(mb); }
            }
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.endOfFrame = false;
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) { co.done = true; return; }
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.resumeAt = Time.timeAsDouble + w.seconds; break;
                case WaitForEndOfFrame _: co.endOfFrame = true; break;
                // Any other yielded value, including a nested Coroutine or IEnumerator, resumes on
                // the next frame here. Unity waits for a yielded coroutine to finish.
                default: co.resumeAt = Time.timeAsDouble + 1e-9; break;
            }
        }

        static void DispatchMouse()
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = HitTest(Input.mousePosition);
                if (mouseTarget != null) mouseTarget.SendMessage("OnMouseDown");
            }
            else if (Input.GetMouseButton(0) && mouseTarget) mouseTarget.SendMessage("OnMouseDrag");
            if (Input.GetMouseButtonUp(0))
            {
                if (mouseTarget) mouseTarget.SendMessage("OnMouseUp");
                mouseTarget = null;
            }
        }

        /// <summary>The object whose 2D collider lies under the screen point, the one nearest the camera first.</summary>
        static GameObject HitTest(Vector3 screenPoint)
        {
            var cam = Camera.main;
            if (cam == null) return null;
            var world = cam.ScreenToWorldPoint(screenPoint);
            GameObject best = null;
            // Only BoxCollider2D is hit-tested here. Unity's mouse messages also reach objects
            // with other 2D and 3D colliders.
            foreach (var collider in Object.FindObjectsOfType<BoxCollider2D>())
                if (collider.enabled && collider.OverlapPoint(world)
                    && (best == null || collider.transform.position.z < best.transform.position.z))
                    best = collider.gameObject;
            return best;
        }

        /// <summary>Calls a Unity message on a component when its type has it; errors are logged, as Unity does.</summary>
        internal static void Send(Component target, string message, object[] args)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length == (args?.Length ?? 0)) { method = m; break; }
                methods[(type, message)] = method;
            }
            if (method == null) return;
            Guard(() =>
            {
                try { method.Invoke(target, args); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            });
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
