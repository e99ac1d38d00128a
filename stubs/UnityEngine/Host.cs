// Stand-in for the Unity player itself: the frame loop, the lifecycle messages, scenes, and what the start feeds in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>(), enableSent = new HashSet<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;

        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>The object the pointer is over, as the start set it (a UI object or a world object), or null.</summary>
        public static GameObject PointerTarget { get; set; }

        public static string ActiveScene { get; private set; } = "";

        public static bool IsUI(GameObject go) => go && go.GetComponentInParent<Canvas>() != null;

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(go => !go.destroyed).ToList();

        internal static void Register(GameObject go) => objects.Add(go);

        // ---- the start's side ----

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Unloads every object not kept on load, then builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (var go in LiveObjects().Where(go => go.transform.parent == null && !kept.Contains(go)))
                DestroyNow(go);
            ActiveScene = name;
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("No such scene: " + name);
            build();
        }

        internal static void RequestScene(string name) => pendingScene = name;

        public static void Reset()
        {
            foreach (var go in LiveObjects().Where(go => go.transform.parent == null)) DestroyNow(go);
            objects.Clear();
            kept.Clear();
            awoken.Clear();
            started.Clear();
            enableSent.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            scenes.Clear();
            pendingScene = null;
            ActiveScene = "";
            Logs.Clear();
            Exceptions.Clear();
            PointerTarget = null;
            Input.Clear();
            Time.time = 0f;
            Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Resources.ClearCache();
        }

        public static void MouseDown(int button)
        {
            Input.mouseHeld.Add(button);
            Input.mouseDown.Add(button);
        }

        public static void MouseUp(int button)
        {
            Input.mouseHeld.Remove(button);
            Input.mouseUp.Add(button);
        }

        public static void KeyDown(KeyCode key) => Input.keysDown.Add(key);

        public static void ButtonDown(string name) => Input.buttonsDown.Add(name);

        public static void SetAxis(string name, float value) => Input.axes[name] = value;

        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;

        /// <summary>Finds an object by its hierarchy path from a root; a segment Name[i] picks the i-th of that name.</summary>
        public static GameObject Find(string path)
        {
            IEnumerable<Transform> level = LiveObjects().Where(go => go.transform.parent == null).Select(go => go.transform);
            Transform current = null;
            foreach (var segment in path.Split('/'))
            {
                string name = segment;
                int index = 0;
                int bracket = segment.LastIndexOf('[');
                if (bracket > 0 && segment.EndsWith("]") && int.TryParse(segment.Substring(bracket + 1, segment.Length - bracket - 2), out index))
                    name = segment.Substring(0, bracket);
                current = level.Where(t => t.name == name).ElementAtOrDefault(index);
                if (current == null) return null;
                level = current.children;
            }
            return current?.gameObject;
        }

        /// <summary>The path that Find takes back to this object.</summary>
        public static string PathOf(GameObject go)
        {
            var parts = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                IEnumerable<Transform> siblings = t.parent != null ? t.parent.children : LiveObjects().Where(o => o.transform.parent == null).Select(o => o.transform);
                var same = siblings.Where(s => s.name == t.name).ToList();
                parts.Insert(0, same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name);
            }
            return string.Join("/", parts);
        }

        /// <summary>Calls a method by name on a component, as an animation event or a listener set in the inspector would.</summary>
        public static object Call(Component target, string method, params object[] args)
        {
            var info = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length);
            var converted = info.GetParameters().Select((p, i) => args[i] is string s && p.ParameterType != typeof(string)
                ? Convert.ChangeType(s, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture) : args[i]).ToArray();
            return Invoke(target, info, converted);
        }

        /// <summary>Sends a message to every component of the object that has a method of that name.</summary>
        public static void SendMessage(GameObject go, string method, object arg)
        {
            foreach (var c in go.components.ToList())
            {
                var info = FindMessage(c.GetType(), method);
                // A message that no component has is silently dropped here; Unity's SendMessage
                // logs an error by default when there is no receiver.
                if (info != null && c) Invoke(c, info, info.GetParameters().Length == 1 ? new[] { arg } : Array.Empty<object>());
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame: Start for new scripts, FixedUpdate, Update, delayed calls, coroutines, LateUpdate, then destruction and scene loads.</summary>
        public static void Step()
        {
            Time.frameCount++;
            // Both clocks advance by the same fixed step on every frame; in Unity they follow
            // elapsed wall-clock time.
            Time.time += Time.FrameStep;
            Time.realtimeSinceStartup += Time.FrameStep;

            foreach (var c in LiveComponents())
            {
                if (awoken.Contains(c) && !started.Contains(c) && Runs(c))
                {
                    started.Add(c);
                    var result = Send(c, "Start");
                    if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
                }
            }
            // FixedUpdate runs exactly once per step here; Unity runs it zero or more times per
            // frame to keep pace with its fixed timestep.
            RunMessage("FixedUpdate");
            RunMessage("Update");

            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target) Send(call.target, call.method);
            }

            foreach (var routine in coroutines.ToList())
            {
                if (routine.done || !routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(routine);
                    routine.done = true;
                    continue;
                }
                if (routine.startFrame == Time.frameCount) continue;
                if (!routine.Advance()) coroutines.Remove(routine);
            }

            RunMessage("LateUpdate");
            Input.EndFrame();

            foreach (var entry in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(entry);
                DestroyNow(entry.target);
            }
            if (pendingScene != null) LoadScene(pendingScene);
        }

        private static IEnumerable<Component> LiveComponents() =>
            LiveObjects().SelectMany(go => go.components.ToList()).ToList();

        private static bool Runs(Component c) =>
            c && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        private static void RunMessage(string message)
        {
            foreach (var c in LiveComponents())
                if (started.Contains(c) && Runs(c)) Send(c, message);
        }

        // ---- lifecycle, called by the core types ----

        private static MethodInfo FindMessage(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        private static object Send(Component c, string message)
        {
            var info = FindMessage(c.GetType(), message);
            if (info == null || info.GetParameters().Length != 0) return null;
            return Invoke(c, info, Array.Empty<object>());
        }

        private static object Invoke(Component c, MethodInfo info, object[] args)
        {
            try
            {
                return info.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (!c) return;
            if (awoken.Add(c)) Send(c, "Awake");
            if (c && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled) && enableSent.Add(c)) Send(c, "OnEnable");
        }

        /// <summary>Awake and OnEnable for every object of the tree that is now active, parents first.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeSelf || go.destroyed) return;
            foreach (var c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (enableSent.Remove(c)) Send(c, "OnDisable");
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset) return;
            bool active = go.activeInHierarchy;
            if (active && !wasActive) Activate(go);
            else if (!active && wasActive) Deactivate(go);
        }

        internal static void OnParentChanged(GameObject go, bool wasActive) => OnActiveChanged(go, wasActive);

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!b.gameObject || b.gameObject.isAsset || !b.gameObject.activeInHierarchy || !awoken.Contains(b)) return;
            if (b.enabled && enableSent.Add(b)) Send(b, "OnEnable");
            else if (!b.enabled && enableSent.Remove(b)) Send(b, "OnDisable");
        }

        internal static void KeepOnLoad(GameObject root) => kept.Add(root);

        internal static void DestroyAtEndOfFrame(Object obj) => destroys.Add((obj, float.MinValue));

        internal static void DestroyLater(Object obj, float time) => destroys.Add((obj, time));

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.isAsset) Deactivate(go);
                go.transform.parentValue?.children.Remove(go.transform);
                go.transform.parentValue = null;
                DestroyTree(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (enableSent.Remove(c)) Send(c, "OnDisable");
                if (awoken.Contains(c)) Send(c, "OnDestroy");
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Transform))
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToList())
            {
                if (awoken.Contains(c)) Send(c, "OnDestroy");
                Forget(c);
            }
            go.destroyed = true;
            kept.Remove(go);
            objects.Remove(go);
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            awoken.Remove(c);
            started.Remove(c);
            enableSent.Remove(c);
            foreach (var routine in coroutines.Where(r => r.owner == c)) routine.done = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine) { startFrame = Time.frameCount };
            coroutines.Add(coroutine);
            if (!coroutine.Advance()) coroutines.Remove(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var routine in coroutines.Where(r => r.owner == owner).ToList()) StopCoroutine(routine);
        }

        internal static void InvokeLater(MonoBehaviour target, string method, float time) => invokes.Add((target, method, Time.time + time));
    }
}
