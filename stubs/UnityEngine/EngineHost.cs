// Stand-in for the Unity player loop: scenes built by name, Awake/OnEnable/Start/Update, Invoke, coroutines,
// Destroy at the end of the frame, Instantiate, and physics messages. The host program drives it a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        class InvokeEntry { public MonoBehaviour Owner; public MethodInfo Method; public float At, Repeat; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int building;
        static string pendingScene;
        internal static string ActiveScene = "";
        public static bool QuitRequested { get; set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static IEnumerable<string> SceneNames => scenes.Keys;

        /// <summary>Every object of the loaded scene, inactive ones included, in creation order.</summary>
        public static IReadOnlyList<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();
        internal static IEnumerable<Transform> Roots() => SceneObjects().Where(g => g.transform.parent == null).Select(g => g.transform);

        /// <summary>Takes an object built by the host out of the scene: it becomes an asset that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants()) { t.gameObject.isPrefab = true; objects.Remove(t.gameObject); }
            return go;
        }

        internal static void Register(GameObject go) => objects.Add(go);

        // ---------- scenes ----------
        internal static void RequestLoad(string name) => pendingScene = name;

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            pendingScene = null;
            foreach (var root in Roots().ToList()) DestroyNow(root.gameObject);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Physics.Reset();
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            building++;
            try { build(); }
            finally { building--; }
            foreach (var root in Roots().ToList()) Activate(root.gameObject);
            SceneManagement.SceneManager.RaiseLoaded(name);
        }

        // ---------- the frame ----------
        /// <summary>One frame. A scene load asked for in the frame before happens first, as Unity loads it in the next frame.</summary>
        public static void Frame(float dt)
        {
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
            Time.Advance(dt);
            foreach (var b in LiveBehaviours().Where(b => !b.started)) RunStart(b);
            // The physics step runs once per frame in this stub, where Unity runs its fixed
            // physics steps at their own rate, zero or more times in a frame.
            Physics.Step();
            // One made during another's Start or the physics step starts before its first Update.
            foreach (var b in LiveBehaviours())
            {
                if (b.live && !b.started) RunStart(b);
                // Update, and OnGUI further down, are the only per-frame messages this loop sends;
                // this stub sends no LateUpdate, which Unity sends after every Update.
                if (b.live) Call(b, "Update");
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (var b in LiveBehaviours()) if (b.live) Call(b, "OnGUI");
            RunCoroutines(true);
            foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.obj); }
            Input.touches = new Touch[0];
        }

        static List<MonoBehaviour> LiveBehaviours() =>
            objects.Where(g => g.activeInHierarchy && !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.live).ToList();

        static void RunStart(MonoBehaviour b)
        {
            b.started = true;
            var m = FindMethod(b.GetType(), "Start", 0);
            if (m == null) return;
            var r = Run(b, m, null);
            if (r is IEnumerator e) StartCoroutine(b, e);
        }

        // ---------- lifecycle ----------
        static void Activate(GameObject go)
        {
            if (go.isPrefab || go.destroyed || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy || b.destroyed) return;
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && !b.live && go.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
            }
            foreach (Transform c in go.transform) Activate(c.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().ToList())
                foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.live) { b.live = false; Call(b, "OnDisable"); }
                    StopCoroutines(b, c => true);
                }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value) return;
            if (building > 0 || go.isPrefab) { go.activeSelfFlag = value; return; }
            if (!value)
            {
                bool was = go.activeInHierarchy;
                go.activeSelfFlag = false;
                if (was) Deactivate(go);
            }
            else
            {
                go.activeSelfFlag = true;
                Activate(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building > 0 || !(b is MonoBehaviour m) || !m.awoken || m.gameObject.isPrefab || !m.gameObject.activeInHierarchy) return;
            if (m.enabled && !m.live) { m.live = true; Call(m, "OnEnable"); }
            else if (!m.enabled && m.live) { m.live = false; Call(m, "OnDisable"); }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            if (building == 0 && !go.isPrefab) Activate(go);
            return c;
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj != null && !obj.destroyed) toDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                Deactivate(go);
                foreach (var t in go.transform.SelfAndDescendants().ToList())
                {
                    foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (b.awoken) Call(b, "OnDestroy");
                    foreach (var c in t.gameObject.components) Forget(c);
                    t.gameObject.destroyed = true;
                }
                go.transform.SetParent(null, false);
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.live) { b.live = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                }
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b) { invokes.RemoveAll(i => i.Owner == (object)b); StopCoroutines(b, x => true); }
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var srcRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject root;
            try
            {
                root = CloneTree(srcRoot, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            finally { building--; }
            root.name = srcRoot.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, position.HasValue);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (building == 0) Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform) CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, Object> map)
        {
            bool engineType(Type t) => t.Assembly == typeof(EngineHost).Assembly;
            for (var t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    bool serialized = engineType(t) || f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (serialized && Serializable(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any value type counts as serializable here, while Unity needs [Serializable] on a
            // custom struct before it copies it.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(CopyValue(e, map));
                    return list;
                // Any other class value, a [Serializable] class included, is shared by the
                // original and the clone here, where Unity's serialization gives the clone its own
                // copy.
                default: return v;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type) =>
            type == typeof(GameObject) ? objects.Where(g => g.activeInHierarchy && !g.destroyed).ToList<Object>()
            : objects.Where(g => g.activeInHierarchy && !g.destroyed).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToList<Object>();

        // ---------- messages ----------
        internal static MethodInfo FindMethod(Type type, string name, int args = -1)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == args))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name, args)] = found;
        }

        /// <summary>Calls a message on a behaviour if its class has it; an exception is logged and the frame goes on.</summary>
        internal static bool Call(Component c, string name, params object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return false;
            Run(c, m, args);
            return true;
        }

        static object Run(Component c, MethodInfo m, object[] args)
        {
            try { return m.Invoke(c, args != null && args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    var m = FindMethod(b.GetType(), name);
                    if (m == null) continue;
                    received = true;
                    var ps = m.GetParameters();
                    object[] args = ps.Length == 0 ? null : new[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
                    Run(b, m, args);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            var m = FindMethod(owner.GetType(), name, 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new InvokeEntry { Owner = owner, Method = m, At = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name) =>
            invokes.RemoveAll(i => i.Owner == (object)owner && (name == null || i.Method.Name == name));

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.At <= Time.time).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.Repeat >= 0) i.At += Math.Max(i.Repeat, 1e-4f); else invokes.Remove(i);
                var r = Run(i.Owner, i.Method, null);
                if (r is IEnumerator e) StartCoroutine(i.Owner, e);
            }
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.Owner == (object)owner && which(c)).ToList()) { c.Done = true; coroutines.Remove(c); }
        }

        static void Resume(Coroutine c)
        {
            bool moved;
            try { moved = c.Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); moved = false; }
            if (c.Done) return;
            if (!moved) { c.Done = true; coroutines.Remove(c); return; }
            c.Waiting = c.Routine.Current;
            if (c.Waiting is WaitForSeconds w) c.ResumeAt = Time.time + w.Seconds;
            c.ResumedFrame = Time.frameCount;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.Done || c.ResumedFrame == Time.frameCount && !(c.Waiting is WaitForEndOfFrame)) continue;
                bool ready = c.Waiting switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && c.ResumeAt <= Time.time,
                    _ => !endOfFrame,
                };
                if (ready) Resume(c);
            }
        }
    }
}
