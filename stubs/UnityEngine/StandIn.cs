// Stands in for Unity's player loop: the scene's objects, message order (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy), coroutines, invokes, Instantiate and Destroy.
// StandIn itself is stand-in only: the host (example or test) drives frames with Step/Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<Component> components = new List<Component>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeCall> invokes = new List<InvokeCall>();
        static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool inFrame;
        internal static string pendingScene;

        /// <summary>The build list of scene names (the host sets it).</summary>
        public static List<string> BuildScenes = new List<string>();
        /// <summary>Every URL Application.OpenURL was asked to open.</summary>
        public static List<string> OpenedURLs = new List<string>();
        /// <summary>Every line Debug wrote.</summary>
        public static List<string> Logs = new List<string>();

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
            public int frame;
        }

        /// <summary>A new empty scene: clock at 0, timeScale 1, PlayerPrefs emptied.</summary>
        public static void Reset()
        {
            foreach (var go in AllObjects()) if (go.transform.parentValue == null) DestroyNow(go);
            objects = new List<GameObject>();
            components = new List<Component>();
            coroutines = new List<Coroutine>();
            invokes = new List<InvokeCall>();
            destroys = new List<(Object, double)>();
            pendingScene = null;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            SceneManager.Reset();
            OpenedURLs.Clear();
            Logs.Clear();
        }

        /// <summary>Takes go and its children out of the scene: a prefab that only Instantiate brings in.</summary>
        public static GameObject Prefab(GameObject go)
        {
            MakePrefab(go);
            return go;
        }

        /// <summary>Runs one frame, in Unity's order: physics contacts come before Update.</summary>
        public static void Step(float deltaTime)
        {
            inFrame = true;
            Time.Advance(deltaTime);
            SceneManager.Advance();
            RunStarts();
            Physics.Contacts();
            // No FixedUpdate is ever sent here, while Unity calls FixedUpdate at fixed time steps
            // before its physics.
            foreach (var mb in Live<MonoBehaviour>()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (var agent in Live<AI.NavMeshAgent>()) agent.Move(Time.deltaTime);
            foreach (var c in coroutines.ToArray()) if (!c.done && !(c.waitingOn is WaitForEndOfFrame) && Ready(c)) Advance(c);
            foreach (var call in invokes.ToArray()) RunInvoke(call);
            foreach (var mb in Live<MonoBehaviour>()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            foreach (var c in coroutines.ToArray()) if (!c.done && c.waitingOn is WaitForEndOfFrame) Advance(c);
            coroutines.RemoveAll(c => c.done);
            inFrame = false;
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.timeValue + 1e-5)
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }
        }

        /// <summary>Runs frames of deltaTime until that much time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = Mathf.Max(1, (int)Math.Round(seconds / deltaTime));
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        static IEnumerable<T> Live<T>() where T : Component => components.OfType<T>().Where(c => !c.destroyed).ToArray();

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in Live<MonoBehaviour>())
                    if (!mb.started && mb.onEnableCalled && mb.isActiveAndEnabled)
                    {
                        mb.started = any = true;
                        Call(mb, "Start");
                    }
            }
        }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToArray();

        internal static IEnumerable<Object> Find(Type type)
        {
            if (type == typeof(GameObject)) return AllObjects().Where(g => g.activeInHierarchy);
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
        }

        internal static void Added(Component c)
        {
            if (c.go.isPrefab) return;
            components.Add(c);
            if (c is MonoBehaviour mb && c.go.activeInHierarchy) Wake(mb);
        }

        internal static void Replaced(Transform old, Transform now)
        {
            old.destroyed = true;
            if (!now.go.isPrefab) components.Add(now);
        }

        internal static void MakePrefab(GameObject go)
        {
            Deactivate(go);
            go.isPrefab = true;
            objects.Remove(go);
            foreach (var c in go.components) components.Remove(c);
            foreach (var child in go.transform.children) MakePrefab(child.gameObject);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.onEnableCalled)
                {
                    mb.onEnableCalled = false;
                    Call(mb, "OnDisable");
                }
                StopCoroutines(mb, c => true);
            }
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.go == null || !mb.go.activeInHierarchy || mb.destroyed) return;
            if (mb.enabled) Wake(mb);
            else if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        /// <summary>Sends a message as Unity does: by name, private methods too; errors are logged.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object[] args = null, bool allowFewer = false)
        {
            args = args ?? new object[0];
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null && allowFewer && args.Length > 0)
            {
                m = FindMethod(mb.GetType(), name, 0);
                args = new object[0];
            }
            if (m == null) return false;
            try
            {
                var result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && which(c)) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) return c.done = true;
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return c.yieldFrame < Time.frameCount && Time.timeValue + 1e-5 >= c.resumeAt;
                case WaitForSecondsRealtime _: return c.yieldFrame < Time.frameCount && Time.realtimeValue + 1e-5 >= c.resumeAt;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                default: return c.yieldFrame < Time.frameCount;
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done && c.stack.Count > 0)
            {
                bool moved;
                try
                {
                    moved = c.stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                var y = c.stack.Peek().Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.timeValue + w.seconds;
                if (y is WaitForSecondsRealtime r) c.resumeAt = Time.realtimeValue + r.seconds;
                return;
            }
            c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.timeValue + time, repeat = repeat, frame = Time.frameCount });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvoke(InvokeCall call)
        {
            if (!invokes.Contains(call) || call.frame >= Time.frameCount || Time.timeValue + 1e-5 < call.due) return;
            if (call.owner.destroyed)
            {
                invokes.Remove(call);
                return;
            }
            if (call.repeat < 0) invokes.Remove(call);
            else while (call.due <= Time.timeValue + 1e-5) call.due += Math.Max(call.repeat, 1e-4);
            if (!Call(call.owner, call.method)) Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            // Outside a frame, Destroy with no delay removes the object at once. Unity always
            // defers Destroy until the end of the current frame's update loop.
            if (!inFrame && t <= 0) DestroyNow(obj);
            else destroys.Add((obj, Time.timeValue + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                Deactivate(go);
                DestroyTree(go);
                go.transform.parentValue?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Retire(mb);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable");
            }
            if (mb.awoken) Call(mb, "OnDestroy");
            StopCoroutines(mb, c => true);
            CancelInvoke(mb, null);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Retire(mb);
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad (a scene load).</summary>
        internal static void UnloadScene()
        {
            foreach (var go in AllObjects())
                if (go.transform.parentValue == null && !go.dontDestroyOnLoad) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>Instantiate: clones the hierarchy and points references inside it at the clone.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!(original is GameObject) && !(original is Component))
                return original.ShallowCopy();
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Collect(source, map);
            foreach (var copy in map.Values.ToArray()) CopyFields(copy, map);
            var root = (GameObject)map[source];
            root.transform.parentValue = null;
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                var obj = (Object)pair.Value;
                if (obj is GameObject g)
                {
                    g.isPrefab = false;
                    g.dontDestroyOnLoad = false;
                    objects.Add(g);
                }
                if (obj is Component c) components.Add(c);
                if (obj is MonoBehaviour mb) mb.awoken = mb.onEnableCalled = mb.started = false;
            }
            if (!position.HasValue && !source.isPrefab)
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            if (position.HasValue)
            {
                root.transform.localPositionValue = position.Value;
                root.transform.localRotationValue = rotation.Value;
            }
            if (root.activeInHierarchy) Activate(root);
            return map[original] as Object;
        }

        static void Collect(GameObject go, Dictionary<object, object> map)
        {
            map[go] = go.ShallowCopy();
            foreach (var c in go.components) map[c] = c.ShallowCopy();
            foreach (var child in go.transform.children) Collect(child.gameObject, map);
        }

        static void CopyFields(object copy, Dictionary<object, object> map, int depth = 0)
        {
            // Each reference-typed field, private or not, is remapped to its clone or copied.
            // Unity's Instantiate carries over only serialized fields.
            for (var t = copy.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsValueType || f.FieldType.IsGenericType)
                        f.SetValue(copy, CopyValue(f.GetValue(copy), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (depth > 4) return v;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (v is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, depth + 1);
                return copy;
            }
            var type = v.GetType();
            if (type.Assembly == typeof(Object).Assembly || Attribute.IsDefined(type, typeof(SerializableAttribute)))
            {
                var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                CopyFields(copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }

    public static class Time
    {
        internal static double timeValue, realtimeValue;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)timeValue;
        public static float realtimeSinceStartup => (float)realtimeValue;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeValue = realtimeValue = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            timeValue += deltaTime;
            realtimeValue += dt;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost when the process ends. Unity's PlayerPrefs are
        /// stored on disk across runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Debug
    {
        static void Write(string line)
        {
            StandIn.Logs.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        /// <summary>
        /// The level is written into the text as a prefix here, while Unity keeps it as the entry's
        /// log type.
        /// </summary>
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception exception) => Write("Exception: " + exception);
        /// <summary>
        /// DrawLine and DrawRay draw nothing here. Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        /// <summary>
        /// Always Android here, whereas Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void OpenURL(string url)
        {
            // Nothing is opened: the address is only logged and recorded, whereas Unity hands it
            // to the system to open.
            Debug.Log("OpenURL " + url);
            StandIn.OpenedURLs.Add(url);
        }
    }

    /// <summary>Fetches a file:// or http:// address at once; text is "" when it fails.</summary>
    public class WWW : YieldInstruction
    {
        public string text { get; } = "";
        public string error { get; }
        public bool isDone => true;

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://")) text = System.IO.File.ReadAllText(new Uri(url).LocalPath);
                else
                    using (var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                        text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;
        static List<AsyncOperation> loads = new List<AsyncOperation>();

        /// <summary>Raised after a load; the host builds the loaded scene's objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => StandIn.pendingScene = sceneName;
        public static void LoadScene(int sceneBuildIndex) => LoadScene(StandIn.BuildScenes[sceneBuildIndex]);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            loads.Add(op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(StandIn.BuildScenes[sceneBuildIndex]);

        internal static void Reset()
        {
            loads = new List<AsyncOperation>();
            sceneLoaded = null;
            active = new Scene { name = StandIn.BuildScenes.FirstOrDefault() ?? "", buildIndex = 0 };
        }

        // A load's progress climbs each frame to 0.9 and completes once activation is allowed.
        internal static void Advance()
        {
            foreach (var op in loads.ToArray())
            {
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(op);
                    Load(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
                else op.progress = op.progress + 0.1f >= 0.89999f ? 0.9f : op.progress + 0.1f;
            }
            if (StandIn.pendingScene != null)
            {
                var name = StandIn.pendingScene;
                StandIn.pendingScene = null;
                Load(name);
            }
        }

        static void Load(string name)
        {
            StandIn.UnloadScene();
            active = new Scene { name = name, buildIndex = StandIn.BuildScenes.IndexOf(name) };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }

    public static class SceneUtility
    {
        /// <summary>
        /// The path is built from the scene's name under one fixed folder. Unity returns the scene
        /// asset's real path from the build settings.
        /// </summary>
        public static string GetScenePathByBuildIndex(int buildIndex) =>
            buildIndex >= 0 && buildIndex < StandIn.BuildScenes.Count ? "Assets/Scenes/" + StandIn.BuildScenes[buildIndex] + ".unity" : "";
    }
}
