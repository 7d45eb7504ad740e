// Stand-in for the Unity player: the host's part of the engine stand-in, for the example program
// and the tests. It runs the player loop (Awake/OnEnable on activation, Start before the first Update,
// Update, invokes, coroutines, delayed destroys), builds scenes the way Unity loads a scene file (a
// root object carrying the scene script, each serialized reference filled by a child object carrying
// that component), serves registered prefabs, and presses keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        float resumeTime;
        int resumeFrame;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get { return Time.frameCount >= resumeFrame && Time.time + 1e-4f >= resumeTime && (waitFor == null || waitFor.done); }
        }

        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { done = true; Host.Report(e); return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                waitFor = null;
                resumeTime = 0;
                resumeFrame = Time.frameCount + 1;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                // WaitForSecondsRealtime is counted on Time.time here, unlike Unity, where it uses
                // unscaled real time and ignores Time.timeScale.
                if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                else if (y is WaitForSecondsRealtime r) resumeTime = Time.time + r.seconds;
                else if (y is Coroutine c) waitFor = c;
                return;
            }
        }
    }

    public static class Host
    {
        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float time; }
        class Scheduled { public float time; public int frame; public Action action; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Scheduled> scheduled = new List<Scheduled>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string activeScene = string.Empty;
        static string pendingScene;
        static bool inFrame;

        /// <summary>Exceptions thrown by scripts; Unity logs them and goes on, and so does the host.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Called for each built root after its references are filled and before it is
        /// activated: the place for the layout values a scene file would carry.</summary>
        public static Action<string, GameObject> OnSceneBuilt;

        public static IList<GameObject> Roots { get { return roots.ToArray(); } }

        public static void Reset()
        {
            inFrame = false;
            foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            scheduled.Clear();
            prefabs.Clear();
            keysDown.Clear();
            keysPressed.Clear();
            errors.Clear();
            Application.openedUrls.Clear();
            activeScene = string.Empty;
            pendingScene = null;
            OnSceneBuilt = null;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step(float deltaTime = 1f / 30)
        {
            inFrame = true;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            keysDown.Clear();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();

            var behaviours = AllBehaviours();
            foreach (var b in behaviours)
                if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            foreach (var b in AllBehaviours())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "Update");

            foreach (var s in scheduled.ToArray())
            {
                if (s.frame >= Time.frameCount || Time.time + 1e-4f < s.time) continue;
                scheduled.Remove(s);
                try { s.action(); } catch (Exception e) { Report(e); }
            }
            foreach (var i in invokes.ToArray())
            {
                if (Time.time + 1e-4f < i.time) continue;
                invokes.Remove(i);
                if (i.owner) Call(i.owner, FindMethod(i.owner.GetType(), i.method));
            }
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && c.Ready) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);

            inFrame = false;
            keysDown.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        public static void Run(float seconds, float deltaTime = 1f / 30)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-3);
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>Holds the key down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        public static void RegisterPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }

        /// <summary>Runs the action in the first frame at or after now + delay (0: the next frame).</summary>
        public static void Schedule(float delay, Action action)
        {
            scheduled.Add(new Scheduled { time = Time.time + delay, frame = Time.frameCount, action = action });
        }

        internal static void RequestScene(string name)
        {
            // Outside Step the scene is built at once here, unlike Unity's SceneManager.LoadScene,
            // which never finishes loading before the next frame.
            if (inFrame) pendingScene = name;
            else LoadScene(name);
        }

        /// <summary>Loads a scene now: destroys what is not DontDestroyOnLoad, then builds a root
        /// named after the scene carrying the script NAME + "Scene".</summary>
        public static void LoadScene(string name)
        {
            foreach (var r in roots.ToArray()) if (!r.dontDestroy) DestroyNow(r);
            activeScene = name;
            Type type = FindType(name + "Scene");
            if (type == null) { Debug.LogError("Scene '" + name + "' has no script " + name + "Scene"); return; }
            Build(type, name);
        }

        static Type FindType(string typeName)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(typeName);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            try { return Assembly.Load("Game").GetType(typeName); } catch (Exception) { return null; }
        }

        public static T Build<T>() where T : Component { return (T)Build(typeof(T), typeof(T).Name); }
        public static Component Build(Type type) { return Build(type, type.Name); }

        static Component Build(Type type, string rootName)
        {
            var root = new GameObject(rootName);
            root.SetActive(false);
            var c = root.AddComponent(type);
            foreach (var comp in root.components.ToArray()) Fill(comp);
            OnSceneBuilt?.Invoke(rootName, root);
            root.SetActive(true);
            return c;
        }

        /// <summary>Fills each empty serialized reference of the component (public fields of a
        /// GameObject, Transform or component type) with a new child object.</summary>
        public static void Fill(Component c) { Fill(c, 0); }

        static void Fill(Component c, int depth)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                if (!typeof(GameObject).IsAssignableFrom(ft) && !typeof(Component).IsAssignableFrom(ft)) continue;
                if (ft.IsAbstract || (Object)f.GetValue(c)) continue;
                var child = new GameObject(f.Name);
                child.transform.SetParent(c.transform, false);
                if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
                f.SetValue(c, child.AddComponent(ft));
                if (depth < 6) foreach (var comp in child.components.ToArray()) Fill(comp, depth + 1);
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            // Private fields marked SerializeField are not filled here, unlike Unity, which
            // serializes them.
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
        }

        static List<Behaviour> AllBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var r in roots.ToArray()) GameObject.Walk(r, go => list.AddRange(go.components.OfType<Behaviour>()));
            return list;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[key] = m;
        }

        internal static void Send(Behaviour b, string message) { Call(b, FindMethod(b.GetType(), message)); }

        static void Call(object target, MethodInfo m)
        {
            if (m == null) return;
            // The return value is dropped, so a Start written as an IEnumerator never runs its
            // body here, unlike Unity, which runs it as a coroutine.
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Debug.LogError(e.ToString());
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Transform t) { DestroyNow(t.gameObject); return; }
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.awoken)
            {
                if (b.activeAndEnabledSent) { b.activeAndEnabledSent = false; Send(b, "OnDisable"); }
                (b as MonoBehaviour)?.StopAllCoroutines();
                invokes.RemoveAll(i => i.owner == b);
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(src.name) { layer = src.layer, tag = src.tag, hideFlags = src.hideFlags };
            map[src] = copy;
            map[src.transform] = copy.transform;
            var st = (RectTransform)src.transform;
            var ct = (RectTransform)copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            ct.sizeDelta = st.sizeDelta;
            copy.SetActive(false);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var t in src.transform.children)
            {
                var child = CloneHierarchy(t.gameObject, map);
                child.transform.SetParent(ct, false);
            }
            if (src.activeSelf) ActivateQuietly(copy);
            return copy;
        }

        static void ActivateQuietly(GameObject go)
        {
            go.active = true;
        }

        /// <summary>Copies the serialized values of each cloned component, pointing references to
        /// objects inside the original at their copies.</summary>
        internal static void FixReferences(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.ToArray())
            {
                if (!(pair.Key is Component src) || src is Transform) continue;
                bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
                for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Private script fields marked SerializeField are skipped here, unlike
                        // Unity's Instantiate, which copies them.
                        if (!engineType && (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute)))) continue;
                        object v = f.GetValue(src);
                        if (CopyValue(f.FieldType, ref v, map)) f.SetValue(pair.Value, v);
                    }
                }
                if (src is Behaviour sb) ((Behaviour)pair.Value).enabled = sb.enabled;
            }
        }

        static bool CopyValue(Type type, ref object v, Dictionary<Object, Object> map)
        {
            if (type.IsValueType || type == typeof(string)) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) v = m; return true; }
            if (v is Array a && (a.GetType().GetElementType().IsValueType || typeof(Object).IsAssignableFrom(a.GetType().GetElementType()) || a.GetType().GetElementType() == typeof(string)))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
                v = copy;
                return true;
            }
            // Lists and serializable plain classes are not copied here, so the clone keeps what
            // its own constructor set, unlike Unity's Instantiate, which copies them.
            return v == null && typeof(Object).IsAssignableFrom(type);
        }
    }
}
