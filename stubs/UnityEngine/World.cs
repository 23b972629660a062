// Stand-in for the Unity engine's player loop: the objects of the running scene, the life cycle of
// their components (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy),
// coroutines, invokes, deferred destruction and scene loading. One frame is 1/30 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        /// <summary>
        /// Every frame advances game time by this fixed step, scaled by Time.timeScale. In Unity,
        /// deltaTime is the real time the last frame took.
        /// </summary>
        public const float FrameSeconds = 1f / 30f;

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static int pendingLevel = -1;
        private static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();

        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        /// <summary>Clears every object, coroutine and setting of the running world (a new start).</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            pendingLevel = -1;
            Time.Reset();
            Input.Clear();
            Application.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>Starts the world from the given scene, as the player does at launch.</summary>
        public static void Start(int sceneIndex)
        {
            Reset();
            LoadSceneNow(sceneIndex);
        }

        internal static void Register(GameObject go)
        {
            if (go.transform.parent == null && !roots.Contains(go)) roots.Add(go);
            foreach (GameObject g in go.SelfAndDescendants(true)) g.inWorld = true;
        }

        internal static void Unroot(GameObject go) { roots.Remove(go); }
        internal static void Reroot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }

        /// <summary>An object made outside the scene joins it under a parent of the scene; SetParent then wakes it.</summary>
        internal static void Adopt(GameObject go)
        {
            foreach (GameObject g in go.SelfAndDescendants(true)) g.inWorld = true;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in roots.ToList())
                foreach (GameObject go in root.SelfAndDescendants(true))
                    if (!go.destroyed) yield return go;
        }

        // ---- life cycle -------------------------------------------------------------------------

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (GameObject g in go.SelfAndDescendants(false).ToList())
                foreach (Component c in g.components.ToList())
                    if (g.activeInHierarchy) WakeComponent(c);
        }

        internal static void WakeComponent(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
        }

        private static void Enable(Behaviour b)
        {
            if (b is MonoBehaviour) Call(b, "OnEnable");
        }

        private static void Disable(Behaviour b)
        {
            if (b is MonoBehaviour) Call(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (!go.inWorld) return;
            if (nowActive)
            {
                Wake(go);
                return;
            }
            Deactivated(go);
        }

        /// <summary>The object and those below it that were active until now: their coroutines stop and OnDisable runs.</summary>
        private static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c is Behaviour b && b.enabled && (!(c is MonoBehaviour m) || m.awoken)) Disable(b);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelfValue) Deactivated(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (enabled)
            {
                if (b is MonoBehaviour mb && !mb.awoken) WakeComponent(b);
                else Enable(b);
            }
            else Disable(b);
        }

        public static MethodInfo FindMethod(Type type, string name, object value)
        {
            string key = type.FullName + "." + name + (value == null ? "" : ":" + value.GetType().FullName);
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && zero == null) zero = m;
                    else if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
                }
            }
            found = value != null ? one ?? zero : zero ?? one;
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a life-cycle or message method by name; an exception is logged, as Unity does.</summary>
        internal static object Call(Component target, string method, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), method, arg);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // ---- destruction ------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                var all = go.SelfAndDescendants(true).ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToList())
                        DestroyComponent(c, active && g.activeInHierarchy);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                foreach (GameObject g in all) g.destroyed = true;
                return;
            }
            if (obj is Component comp)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
                if (active && mb.enabled && mb.awoken) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            else if (active && c is Behaviour b && b.enabled) Disable(b);
            c.destroyed = true;
        }

        // ---- coroutines -------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        private static void Step(Coroutine co)
        {
            if (co.done) return;
            object current;
            try
            {
                if (!co.routine.MoveNext())
                {
                    Finish(co);
                    return;
                }
                current = co.routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(co);
                return;
            }
            co.waitFor = current;
            co.readyFrame = Time.frameCount + 1;
            if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (current is IEnumerator nested && !(current is CustomYieldInstruction))
            {
                Coroutine child = new Coroutine(co.owner, nested);
                coroutines.Add(child);
                co.waitFor = child;
                child.parent = co;
                Step(child);
            }
            else if (current is Coroutine c && !c.done) c.parent = co;
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            Coroutine parent = co.parent;
            if (parent != null && !parent.done && parent.waitFor == co && parent.owner && parent.owner.gameObject.activeInHierarchy)
                Step(parent);
        }

        private static bool Ready(Coroutine co)
        {
            if (co.done || Time.frameCount < co.readyFrame) return false;
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-5f;
                case WaitForEndOfFrame _: return false;
                case Coroutine c: return c.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) continue;
                bool ready = endOfFrame ? co.waitFor is WaitForEndOfFrame : Ready(co);
                if (ready) Step(co);
            }
        }

        // ---- invokes ----------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time });
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                if (!i.owner) { invokes.Remove(i); continue; }
                if (Time.time < i.due - 1e-5f || !i.owner.gameObject.activeInHierarchy) continue;
                invokes.Remove(i);
                Call(i.owner, i.method);
            }
        }

        // ---- scenes -----------------------------------------------------------------------------

        internal static AsyncOperation RequestLevel(int index)
        {
            pendingLevel = index;
            AsyncOperation op = new AsyncOperation();
            pendingLoads.Add(op);
            return op;
        }

        private static void LoadSceneNow(int index)
        {
            foreach (GameObject go in roots.ToList())
                if (!go.keepOnLoad) DestroyNow(go);
            Application.SetLevel(index);
            List<GameObject> built = AssetFile.BuildScene(index);
            foreach (GameObject go in built) Register(go);
            foreach (GameObject go in built) Wake(go);
        }

        // ---- the frame --------------------------------------------------------------------------

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            Time.Advance();
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started || !Live(mb)) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in live) if (mb.started && Live(mb)) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Live(mb)) Call(mb, "LateUpdate");
            // OnGUI runs once per frame here. Unity calls it once for each GUI event, at least for
            // layout and repaint, so it runs more than once in most frames.
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Live(mb)) Call(mb, "OnGUI");
            RunCoroutines(true);
            foreach (var pair in pendingDestroy.ToList())
            {
                if (pair.Value > Time.time + 1e-5f) continue;
                pendingDestroy.Remove(pair);
                DestroyNow(pair.Key);
            }
            // A scene asked for during this frame is built whole at the end of the frame, and all
            // waiting load operations complete together. Unity loads in the background, so the
            // operations finish on a later frame.
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadSceneNow(level);
                foreach (AsyncOperation op in pendingLoads) op.Complete();
                pendingLoads.Clear();
            }
            Input.Clear();
        }

        /// <summary>Runs frames for the given seconds of game time (scaled time does not pass while paused, so frames count then).</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameSeconds));
            for (int i = 0; i < frames; i++) Frame();
        }

        private static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            }
            return list;
        }

        /// <summary>Sends the application's pause message, as the device does when the game goes to the background and back.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Call(mb, "OnApplicationPause", paused);
        }
    }
}
