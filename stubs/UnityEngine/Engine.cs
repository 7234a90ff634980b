// Stand-in for the engine, written for this project: not the real engine. The host-facing
// Engine class (scenes, frames, input) and the object life cycle behind it: messages, cloning,
// destruction, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: drives the engine stand-in from a host program or tests. A scene is built by a
    /// registered builder; Frame() runs one frame of FrameStep unscaled game seconds.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Each Frame adds exactly this much unscaled time, so Time.deltaTime is a fixed 1/30
        /// second times timeScale, unlike Unity, where the step is the measured time since the last
        /// frame.
        /// </summary>
        public const float FrameStep = 1f / 30f;

        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static List<Component> startQueue = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static HashSet<KeyCode> keysPending = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
        private static HashSet<int> mousePending = new HashSet<int>(), mouseNow = new HashSet<int>();
        private static int pendingLoad = -1;
        private static int webPending;
        private static readonly AutoResetEvent webSignal = new AutoResetEvent(false);
        internal static bool building;
        internal static int frameCount;
        internal static double unscaledTime, scaledTime;
        internal static float timeScale = 1f;
        internal static Scene activeScene;

        public static bool QuitRequested { get; internal set; }
        public static List<string> Errors { get; } = new List<string>();
        public static GameObject PointerOver { get; set; }
        public static Vector3 MousePosition { get; set; }

        /// <summary>Live scene and DontDestroyOnLoad objects, active or not, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects.FindAll(o => !o.destroyed);

        // ---- host API -------------------------------------------------------------------------

        public static void RegisterScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
        }

        public static void ClearScenes() => scenes.Clear();

        public static void LoadFirstScene()
        {
            if (scenes.Count == 0) { Debug.LogError("No scene has been registered"); return; }
            LoadNow(0);
        }

        public static void Frame()
        {
            // While a web request is in flight, a frame also lasts up to one step of real time (less
            // if a reply comes), so the reply can arrive within a bounded number of frames.
            if (Volatile.Read(ref webPending) > 0) webSignal.WaitOne(TimeSpan.FromSeconds(FrameStep));
            frameCount++;
            unscaledTime += FrameStep;
            scaledTime += FrameStep * timeScale;
            (keysNow, keysPending) = (keysPending, keysNow);
            (mouseNow, mousePending) = (mousePending, mouseNow);

            RunStarts();
            RunUpdates();
            RunInvokes();
            RunCoroutines();
            keysNow.Clear(); mouseNow.Clear();

            ApplyDestroys();
            if (pendingLoad >= 0) LoadNow(pendingLoad);
        }

        public static void RunSeconds(float seconds) => RunUntil(() => false, seconds);

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            int frames = (int)Math.Ceiling(maxSeconds / FrameStep - 1e-4);
            for (int i = 0; ; i++)
            {
                if (done()) return true;
                if (i >= frames) return false;
                Frame();
            }
        }

        public static void MarkAsPrefab(GameObject go)
        {
            Attach(go.transform, null);
            LeaveScene(go);
        }

        private static void LeaveScene(GameObject go)
        {
            go.inScene = false;
            go.ddol = false;
            objects.Remove(go);
            foreach (Component c in go.components) { components.Remove(c); startQueue.Remove(c); c.startQueued = false; }
            foreach (Transform child in go.transform.children) LeaveScene(child.gameObject);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null) DestroyTree(go);
            objects.Clear(); components.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); pendingOps.Clear(); pendingLoad = -1;
            keysPending.Clear(); keysNow.Clear(); mousePending.Clear(); mouseNow.Clear();
            Errors.Clear(); QuitRequested = false; building = false;
            frameCount = 0; unscaledTime = scaledTime = 0; timeScale = 1f;
            activeScene = default; PointerOver = null; MousePosition = Vector3.zero;
            EventSystem.current = null;
        }

        public static void PressKey(KeyCode key) => keysPending.Add(key);
        public static void PressMouseButton(int button) => mousePending.Add(button);

        /// <summary>Runs a web request's sending on another thread; frames wait for it as Frame says.</summary>
        internal static void SendInBackground(Func<System.Threading.Tasks.Task> send)
        {
            Interlocked.Increment(ref webPending);
            System.Threading.Tasks.Task.Run(async () =>
            {
                await send();
                Interlocked.Decrement(ref webPending);
                webSignal.Set();
            });
        }

        internal static bool KeyDown(KeyCode key) => keysNow.Contains(key);
        internal static bool MouseDown(int button) => mouseNow.Contains(button);

        // ---- scenes ---------------------------------------------------------------------------

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static bool RequestLoad(int index, AsyncOperation op)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError($"Scene with build index {index} couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            pendingLoad = index;
            if (op != null) pendingOps.Add(op);
            return true;
        }

        private static void LoadNow(int index)
        {
            pendingLoad = -1;
            var ops = pendingOps.ToArray();
            pendingOps.Clear();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.ddol) DestroyTree(go);
            Compact();
            activeScene = new Scene(scenes[index].name);
            building = true;
            try { scenes[index].build(); }
            catch (Exception e) { LogException(e); }
            finally { building = false; }
            foreach (Component c in components.ToArray()) Activate(c);
            SceneManager.RaiseSceneLoaded(activeScene);
            foreach (AsyncOperation op in ops) op.done = true;
        }

        // ---- objects and components -----------------------------------------------------------

        internal static void RegisterObject(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        internal static Component AddComponentRaw(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.components.Add(c);
            if (go.inScene) components.Add(c);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError($"AddComponent asking for invalid type '{type}'");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return type.IsInstanceOfType(go.transform) ? go.transform : null;
            // Only the first type each RequireComponent names is added here, unlike Unity, which
            // adds every one of the up to three types the attribute names.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && !req.m_Type0.IsAbstract && go.GetComponent(req.m_Type0) == null)
                    AddComponent(go, req.m_Type0);
            Component c = AddComponentRaw(go, type);
            if (!building && go.inScene && go.activeInHierarchy) Activate(c);
            return c;
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (building || !go.inScene || go.destroyed || wasActive == now) return;
            SetTreeActive(go, now);
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            if (t.parentT == parent) return;
            for (Transform p = parent; p != null; p = p.parentT)
                if (p == t) { Debug.LogError("A transform cannot be parented to itself or its children"); return; }
            bool was = t.gameObject.activeInHierarchy;
            Attach(t, parent);
            if (parent != null && !parent.gameObject.inScene && t.gameObject.inScene) { LeaveScene(t.gameObject); return; }
            ActiveChanged(t.gameObject, was);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if (building || b.destroyed || (object)go == null || !go.inScene || !go.activeInHierarchy) return;
            if (b.enabled) Activate(b);
            else Disable(b);
        }

        private static void Attach(Transform t, Transform parent)
        {
            t.parentT?.children.Remove(t);
            t.parentT = parent;
            parent?.children.Add(t);
        }

        private static void SetTreeActive(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
                if (active) Activate(c); else Deactivate(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.m_Active) SetTreeActive(child.gameObject, active);
        }

        /// <summary>Awake once, then OnEnable if enabled, and Start queued for before the next Update.</summary>
        private static void Activate(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed || !c.m_GameObject.inScene || !c.m_GameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
                if (c.destroyed || !c.m_GameObject.activeInHierarchy) return;
            }
            if (!b.enabled || c.enabledState) return;
            c.enabledState = true;
            Call(c, "OnEnable");
            if (!c.started && !c.startQueued) { c.startQueued = true; startQueue.Add(c); }
        }

        private static void Deactivate(Component c)
        {
            Disable(c);
            if (c is MonoBehaviour mb) StopAll(mb);
        }

        private static void Disable(Component c)
        {
            if (c.enabledState) { c.enabledState = false; Call(c, "OnDisable"); }
        }

        // ---- destruction ----------------------------------------------------------------------

        internal static void QueueDestroy(Object o)
        {
            if ((object)o == null || o.destroyed || o.destroyQueued) return;
            o.destroyQueued = true;
            destroyQueue.Add(o);
        }

        private static void ApplyDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject go) DestroyTree(go);
                    else if (o is Transform) { o.destroyQueued = false; Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); }
                    else if (o is Component c) { DestroyComponent(c); c.m_GameObject.components.Remove(c); }
                    else o.destroyed = true;
                }
            }
            Compact();
        }

        private static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            Attach(go.transform, null);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Disable(c);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb) StopAll(mb);
        }

        // ---- Instantiate ----------------------------------------------------------------------

        internal static Object Clone(Object original)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if ((object)src == null)
            {
                Object copy = original.ShallowCopy();
                copy.destroyed = copy.destroyQueued = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(src, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (!building && root.m_Active) SetTreeActive(root, true);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { m_Active = src.m_Active, m_Layer = src.m_Layer };
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component d = c is Transform ? go.transform : AddComponentRaw(go, c.GetType());
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in src.transform.children)
            {
                Attach(CloneTree(child.gameObject, map, pairs).transform, go.transform);
            }
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsCopyable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        private static bool IsPlain(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);

        /// <summary>
        /// A field of any other type, such as a serializable class or an array or List of one, is
        /// left out, so the clone keeps its own constructed value for it, unlike Unity, which
        /// copies such fields member by member.
        /// </summary>
        private static bool IsCopyable(Type t)
        {
            if (IsPlain(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsPlain(t.GetElementType());
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsPlain(t.GetGenericArguments()[0]);
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(CopyValue(e, map));
                    return list;
                default: return v;
            }
        }

        // ---- messages -------------------------------------------------------------------------

        /// <summary>A parameterless instance method of that name on the type or its bases, public or not.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = found;
        }

        private static void Call(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Debug.LogError($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
        }

        private static void RunStarts()
        {
            var due = startQueue;
            startQueue = new List<Component>();
            foreach (Component c in due)
            {
                if (c.destroyed || !c.m_GameObject.inScene) { c.startQueued = false; continue; }
                if (c.m_GameObject.activeInHierarchy && ((Behaviour)c).enabled)
                {
                    c.started = true;
                    c.startQueued = false;
                    Call(c, "Start");
                }
                else startQueue.Add(c);
            }
        }

        /// <summary>
        /// Only Update is sent in this stub, unlike Unity, which also sends LateUpdate after the
        /// Updates and FixedUpdate on its physics step.
        /// </summary>
        private static void RunUpdates()
        {
            foreach (Component c in components.ToArray())
            {
                if (!c.started || c.destroyed || !((Behaviour)c).enabled || !c.m_GameObject.activeInHierarchy) continue;
                Call(c, "Update");
            }
        }

        // ---- invokes --------------------------------------------------------------------------

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double time;
            public float repeat;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) { Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{name} couldn't be called."); return; }
            invokes.Add(new InvokeEntry { owner = mb, method = m, time = scaledTime + delay, repeat = repeat });
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (scaledTime + 1e-6 < inv.time) continue;
                if (inv.repeat > 0) inv.time += inv.repeat; else invokes.Remove(inv);
                try { inv.method.Invoke(inv.owner, null); }
                catch (TargetInvocationException e) { LogException(e); }
            }
        }

        // ---- coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("StartCoroutine was given a null routine"); return null; }
            GameObject go = mb.m_GameObject;
            if (mb.destroyed || (object)go == null || !go.inScene || !go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{go?.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine, methodName = name };
            mb.routines.Add(co);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void EndCoroutine(Coroutine co)
        {
            co.done = true;
            co.owner.routines.Remove(co);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.routines) co.done = true;
            mb.routines.Clear();
        }

        private static void Step(Coroutine co)
        {
            co.lastFrame = frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); EndCoroutine(co); return; }
            if (co.done) return;
            if (!more) { EndCoroutine(co); return; }
            object wait = co.routine.Current;
            co.wait = wait;
            if (wait is WaitForSeconds w) co.resumeAt = scaledTime + w.seconds;
            else if (wait is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested, null);
        }

        private static bool Ready(Coroutine co)
        {
            if (frameCount <= co.lastFrame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return scaledTime + 1e-6 >= co.resumeAt;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.m_GameObject.activeInHierarchy) { EndCoroutine(co); continue; }
                bool ready;
                try { ready = Ready(co); }
                catch (Exception e) { LogException(e); EndCoroutine(co); continue; }
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
