// Stand-in for the Unity engine's player loop: the lifecycle messages, Instantiate's copy, coroutines,
// time, scene loading (UnityEngine.SceneManagement), Debug, Input and PlayerPrefs.
// Engine is the host's handle on it: the example host registers its scene builders and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class SceneData { public string name; }
        sealed class Load { public string name; public LoadSceneMode mode; public AsyncOperation operation; }

        /// <summary>
        /// In this stub every frame lasts exactly 1/30 s of game time, whatever real time passes;
        /// Unity's deltaTime follows the measured frame time.
        /// </summary>
        const float FrameTime = 1f / 30f;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Load> loads = new List<Load>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly SceneData kept = new SceneData { name = "DontDestroyOnLoad" };
        internal static SceneData active;
        static List<GameObject> batch;
        static SceneData building;
        static bool prefabs;
        static float fixedTime;

        // ---- host ----

        /// <summary>Registers the builder of a scene, as Unity's build settings list the scenes.</summary>
        public static void AddScene(string name, Action build) { builders[name] = build; }

        /// <summary>Builds prefabs or assets: objects made inside belong to no scene and get no callbacks.</summary>
        public static T Prefab<T>(Func<T> build)
        {
            prefabs = true;
            try { return build(); } finally { prefabs = false; }
        }

        /// <summary>The live objects of the loaded scenes (DontDestroyOnLoad included), in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed); } }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledTime += FrameTime;
            Time.time += Time.deltaTime;
            while (loads.Count > 0)
            {
                Load load = loads[0];
                loads.RemoveAt(0);
                LoadNow(load);
            }
            RunStarts();
            fixedTime += Time.deltaTime;
            float delta = Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunStarts();
            }
            Time.deltaTime = delta;
            Broadcast("Update");
            StepCoroutines();
            UnityEngine.AI.NavMeshAgent.Tick();
            Animator.Tick();
            DG.Tweening.DOTween.Tick();
            Broadcast("LateUpdate");
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
        }

        /// <summary>Runs frames of 1/30 s for that many seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Frame();
        }

        // ---- objects ----

        internal static void Register(GameObject g)
        {
            if (prefabs) { g.prefab = true; return; }
            g.home = building ?? active;
            objects.Add(g);
            if (batch == null) return;
            g.pending = true;
            batch.Add(g);
        }

        internal static void Added(Component c)
        {
            GameObject g = c.gameObject;
            if (g.prefab || !(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            if (!g.pending && g.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
        }

        static void WakeObject(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !c.destroyed) Wake(b);
        }

        static void WakeAll(List<GameObject> list)
        {
            foreach (GameObject g in list) g.pending = false;
            foreach (GameObject g in list)
                if (!g.destroyed && g.activeInHierarchy) WakeObject(g);
        }

        static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            WakeObject(g);
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                StopCoroutines(b);
                if (!b.enableCalled) continue;
                b.enableCalled = false;
                Call(b, "OnDisable");
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.active == value) return;
            bool was = g.activeInHierarchy;
            g.active = value;
            ActiveChanged(g, was);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.prefab || g.pending || g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (!was && now) Activate(g);
            else if (was && !now) Deactivate(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || b.gameObject.prefab || b.gameObject.pending || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(m);
            else if (m.enableCalled)
            {
                m.enableCalled = false;
                Call(m, "OnDisable");
            }
        }

        internal static void Destroy(Object o)
        {
            if (o && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is Component c)
            {
                if (c is MonoBehaviour b && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
                if (c is MonoBehaviour d && d.awoken) Call(d, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)o;
            if (g.activeInHierarchy) Deactivate(g);
            Dispose(g);
            Transform parent = g.transform.parent;
            if (parent != null) parent.children.Remove(g.transform);
        }

        static void Dispose(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray()) Dispose(child.gameObject);
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b);
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.destroyed = true;
            }
            g.destroyed = true;
            objects.Remove(g);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target is Component c ? c.gameObject : target as GameObject;
            if (g) g.Root.home = kept;
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message method, found by name on the class or a base class, through virtual dispatch.</summary>
        internal static void Call(object target, string name, object argument = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>
        /// A message that no component answers is silently ignored here, whereas Unity's
        /// SendMessage logs an error by default when there is no receiver.
        /// </summary>
        internal static void SendMessage(GameObject g, string name, object argument)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call(c, name, argument);
        }

        static void Broadcast(string name)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Call(b, name);
        }

        static void RunStarts()
        {
            while (true)
            {
                MonoBehaviour[] ready = behaviours.Where(b => b.awoken && !b.started && b.isActiveAndEnabled).ToArray();
                if (ready.Length == 0) return;
                foreach (MonoBehaviour b in ready)
                {
                    if (b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, frame = Time.frameCount };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; Report(e); return; }
            object current = co.routine.Current;
            // Any other yielded value, including an AsyncOperation or a nested Coroutine, resumes
            // on the next frame in this stub, whereas Unity waits until the operation or the
            // nested coroutine has finished.
            co.wait = current is WaitForSeconds w ? w.seconds : current is WaitForSecondsRealtime r ? r.seconds : 0f;
            co.realtime = current is WaitForSecondsRealtime;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.frame == Time.frameCount) continue;
                if (co.wait > 0f)
                {
                    co.wait -= co.realtime ? Time.unscaledDeltaTime : Time.deltaTime;
                    if (co.wait > 1e-4f) continue;
                }
                Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner) co.done = true;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> outer = batch;
            batch = new List<GameObject>();
            GameObject clone = Clone(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            clone.name = source.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            List<GameObject> made = batch;
            batch = outer;
            if (outer != null) outer.AddRange(made);
            else WakeAll(made);
            return map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.tag = source.tag;
            g.layer = source.layer;
            g.active = source.active;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            bool marked = f.IsDefined(typeof(SerializeField));
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return marked;
            return f.IsPublic || marked;
        }

        static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && Copyable(f.FieldType)) f.SetValue(target, Copy(f.GetValue(source), map));
        }

        static bool Copyable(Type t)
        {
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value is Delegate) return value;
            if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            object result = t.IsValueType ? value : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, result, t, map);
            return result;
        }

        // ---- scenes ----

        internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            loads.Add(new Load { name = name, mode = mode, operation = operation });
            return operation;
        }

        static void LoadNow(Load load)
        {
            if (load.mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && g.transform.parent == null && g.home != kept) DestroyNow(g);
                loaded.Clear();
            }
            SceneData scene = new SceneData { name = load.name };
            loaded.Add(scene);
            if (load.mode == LoadSceneMode.Single || active == null) active = scene;
            List<GameObject> outer = batch;
            batch = new List<GameObject>();
            building = scene;
            try { builders[load.name](); }
            finally { building = null; }
            List<GameObject> made = batch;
            batch = outer;
            WakeAll(made);
            // The whole scene is built in the frame after the request, and progress jumps straight
            // to 1 together with isDone; in Unity an async load spreads over several frames, and
            // this AsyncOperation has no allowSceneActivation.
            load.operation.progress = 1f;
            load.operation.isDone = true;
        }

        /// <summary>Clears every object, scene, coroutine, tween and the time, for tests in one process.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.destroyed) Dispose(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); loads.Clear(); loaded.Clear();
            builders.Clear();
            active = null; batch = null; building = null; fixedTime = 0;
            Time.timeScale = 1; Time.time = Time.unscaledTime = 0; Time.frameCount = 0;
            Random.Reseed();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float wait;
        internal bool realtime, done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 s with no setter in this stub, whereas Unity lets scripts change
        /// Time.fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void LogFormat(string format, params object[] args) { Console.Error.WriteLine(format, args); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// Returns the last value SetAxis stored, with no smoothing, and 0 for an axis never set;
        /// Unity smooths keyboard axes and throws ArgumentException for an axis that is not set up
        /// in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        /// <summary>The host's keyboard: sets what GetAxis gives.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>The host names a file: prefs load from it now and are written to it on every change.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] part = line.Split('\t');
                if (part.Length != 3) continue;
                string key = Uri.UnescapeDataString(part[1]), text = Uri.UnescapeDataString(part[2]);
                if (part[0] == "int") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else values[key] = float.Parse(text, CultureInfo.InvariantCulture);
            }
        }

        static void Write()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(p =>
                (p.Value is int ? "int" : "float") + "\t" + Uri.EscapeDataString(p.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Every change rewrites the whole file immediately, whereas Unity writes prefs to disk on
        /// quit or on PlayerPrefs.Save.
        /// </summary>
        static void Set(string key, object value) { values[key] = value; Write(); }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); Write(); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly Engine.SceneData data;
        internal Scene(Engine.SceneData data) { this.data = data; }

        public string name { get { return data == null ? null : data.name; } }
        public bool isLoaded { get { return data != null && Engine.loaded.Contains(data); } }
        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object other) { return other is Scene s && s.data == data; }
        public override int GetHashCode() { return data == null ? 0 : data.GetHashCode(); }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.loaded.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene(Engine.loaded[index]); }
        public static Scene GetActiveScene() { return new Scene(Engine.active); }
        /// <summary>
        /// Matches the exact scene name only, whereas Unity also accepts the scene's path as listed
        /// in the build settings.
        /// </summary>
        public static Scene GetSceneByName(string name) { return new Scene(Engine.loaded.FirstOrDefault(s => s.name == name)); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.active = Engine.loaded.First(s => new Scene(s) == scene);
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Engine.RequestLoad(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Engine.RequestLoad(sceneName, mode); }
    }
}
