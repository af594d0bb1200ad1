// Stand-in for the Unity player loop: scenes, messages, coroutines, destroys and frames, driven by
// the console start in host/. Not Unity's code: it keeps only the order and rules the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int holding;
        static string pendingScene;
        static int pendingFrame;
        static AsyncOperation pendingOperation;
        internal static int frameCount;
        internal static double time;
        internal static KeyCode keyDown = KeyCode.None;

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterPrefab(string path, GameObject prefab) { MarkPrefab(prefab); prefabs[path] = prefab; }

        /// <summary>Takes go and its children out of every scene: never found, messaged or unloaded.</summary>
        public static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            all.Remove(go);
            foreach (Transform c in go.transform.children) MarkPrefab(c.gameObject);
        }

        /// <summary>Runs make with messages held, then wakes what it made, as a loaded scene.</summary>
        public static void Build(Action make)
        {
            holding++;
            try { make(); }
            finally { holding--; }
            if (holding == 0)
                foreach (GameObject root in Roots()) SyncTree(root);
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build");
                return;
            }
            foreach (GameObject root in Roots())
                if (!root.keptOnLoad) DestroyNow(root);
            // Prints the scene name, which Unity's scene loading does not do; the level tests look
            // for these "[scene ...]" lines.
            Console.WriteLine("[scene " + name + "]");
            Build(build);
        }

        internal static AsyncOperation RequestLoad(string name, int framesLater)
        {
            pendingScene = name;
            pendingFrame = frameCount + framesLater;
            pendingOperation = new AsyncOperation { progress = 0.9f };
            return pendingOperation;
        }

        public static void PressKey(KeyCode key) { keyDown = key; }

        public static List<GameObject> Roots()
        {
            return all.Where(g => !g.destroyed && g.transform.parent == null).ToList();
        }

        /// <summary>Live objects in hierarchy order, each root's tree depth first.</summary>
        internal static IEnumerable<GameObject> LiveObjects(bool activeOnly)
        {
            foreach (GameObject root in Roots())
                foreach (GameObject go in Tree(root, activeOnly)) yield return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            if (go.destroyed || (activeOnly && !go.activeSelf)) yield break;
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                foreach (GameObject g in Tree(c.gameObject, activeOnly)) yield return g;
        }

        internal static GameObject Find(string name)
        {
            if (!name.Contains('/'))
                return LiveObjects(true).FirstOrDefault(g => g.name == name);
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject root in Roots())
                if (root.activeSelf && root.name == parts[0])
                {
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            return null;
        }

        static bool Live(GameObject go) { return go != null && !go.destroyed && !go.isPrefab && holding == 0; }

        /// <summary>Brings a component's messages in line with its state: Awake once when its object is
        /// first active, then OnEnable/OnDisable as the component and its object go on and off.</summary>
        internal static void Sync(Component c)
        {
            GameObject go = c.gameObject;
            if (!Live(go) || c.destroyed) return;
            if (!go.activeInHierarchy)
            {
                if (c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
                if (c is MonoBehaviour mb) coroutines.RemoveAll(r => r.owner == mb);
                return;
            }
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            bool on = !(c is Behaviour b) || b.enabled;
            if (on && !c.enableSent && go.activeInHierarchy) { c.enableSent = true; Send(c, "OnEnable"); }
            else if (!on && c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
        }

        internal static void SyncTree(GameObject go)
        {
            if (!Live(go)) return;
            foreach (Component c in go.components.ToList()) Sync(c);
            foreach (Transform t in go.transform.children.ToList()) SyncTree(t.gameObject);
        }

        public static void SendMessage(GameObject go, string method)
        {
            foreach (Component c in go.components.ToList()) Send(c, method);
        }

        static void Send(Component c, string method)
        {
            var key = (c.GetType(), method);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            co.resumeFrame = frameCount + 1;
            // Any yielded value other than WaitForSeconds, a nested Coroutine included, resumes on
            // the next frame here, where Unity waits for a yielded Coroutine to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds - 1e-6 : 0;
        }

        static bool Running(MonoBehaviour b)
        {
            return b.gameObject != null && Live(b.gameObject) && b.gameObject.activeInHierarchy && !b.destroyed;
        }

        static void Tick(MonoBehaviour b, string method)
        {
            if (!Running(b) || !b.enabled) return;
            if (!b.started) { b.started = true; Send(b, "Start"); if (!Running(b) || !b.enabled) return; }
            Send(b, method);
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, destroys, then a
        /// pending scene load; time moves on by deltaTime.</summary>
        public static void Frame()
        {
            frameCount++;
            List<MonoBehaviour> behaviours = LiveObjects(true)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            // FixedUpdate runs once a frame, and Start runs inside each behaviour's first Tick,
            // between other behaviours' FixedUpdate calls; Unity runs pending Starts first and
            // FixedUpdate on its own fixed timestep.
            foreach (string method in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour b in behaviours) Tick(b, method);
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (!Running(co.owner)) { coroutines.Remove(co); continue; }
                if (frameCount >= co.resumeFrame && time >= co.resumeAt) Step(co);
            }
            foreach (MonoBehaviour b in behaviours) Tick(b, "LateUpdate");
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null && frameCount >= pendingFrame)
            {
                string name = pendingScene;
                pendingScene = null;
                pendingOperation.progress = 1f;
                pendingOperation.isDone = true;
                LoadScene(name);
            }
            keyDown = KeyCode.None;
            // Time here is frameCount times deltaTime rather than clock time as in Unity, so a
            // run's timing repeats exactly.
            time = frameCount * (double)Time.deltaTime;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component comp)
            {
                if (comp.enableSent) { comp.enableSent = false; Send(comp, "OnDisable"); }
                if (comp.awoken) Send(comp, "OnDestroy");
                if (comp is MonoBehaviour mb) coroutines.RemoveAll(r => r.owner == mb);
                comp.destroyed = true;
                return;
            }
            var go = (GameObject)o;
            foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
            foreach (Component c in go.components.ToList()) DestroyNow(c);
            go.destroyed = true;
            if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
            all.Remove(go);
        }

        /// <summary>OnApplicationQuit on every live behaviour, then every object destroyed.</summary>
        public static void Shutdown()
        {
            foreach (GameObject go in LiveObjects(false))
                foreach (Component c in go.components.ToList()) Send(c, "OnApplicationQuit");
            foreach (GameObject root in Roots()) DestroyNow(root);
            PlayerPrefs.Save();
        }

        /// <summary>Instantiate: copies a GameObject (or a component's object) with its children and
        /// components; serialized fields are copied, references into the copied hierarchy point at the
        /// copy, events are fresh.</summary>
        internal static Object Clone(Object original, Action<Transform> place)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(src, map, pairs);
            copy.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            place?.Invoke(copy.transform);
            SyncTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component to = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) go.Attach(to);
                map[c] = to;
                pairs.Add((c, to));
            }
            if (!src.activeSelf) go.SetActive(false);
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map, pairs);
                cc.transform.parentRef = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (TryCopy(f.GetValue(from), f.FieldType, map, out object value)) f.SetValue(to, value);
                }
            }
        }

        static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (type.IsValueType || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object o && map.TryGetValue(o, out Object mapped)) result = mapped;
                return true;
            }
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            // A field of a plain class type, or an array or List of one, is not copied and keeps
            // the clone's own initial value; Unity deep-copies serializable classes.
            if (element == null || !(element.IsValueType || element == typeof(string) || typeof(Object).IsAssignableFrom(element)))
                return false;
            if (value == null) return true;
            var items = new List<object>();
            foreach (object item in (IEnumerable)value)
            {
                TryCopy(item, element, map, out object m);
                items.Add(m);
            }
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                result = array;
            }
            else
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                result = list;
            }
            return true;
        }
    }
}
