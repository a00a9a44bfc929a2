// Stand-in for the Unity engine's player loop: the stand-in's own host side (EngineHost) runs frames in Unity's
// order (Awake/OnEnable on creation, Start before the first Update, FixedUpdate and physics at a fixed step,
// Update, coroutines, LateUpdate, OnGUI, end-of-frame destroys, then a pending scene load), takes input from the
// host (a test or the example) and lets it build each scene's objects when the scene is loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool constructing;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static float FrameTime = 1f / 60f;
        /// <summary>
        /// Unity's default fixed timestep, but it cannot be changed here, since there is no
        /// Time.fixedDeltaTime to set.
        /// </summary>
        public const float FixedStep = 0.02f;
        public static readonly List<string> LoadedScenes = new List<string>();
        public static readonly List<string> SceneIndex = new List<string>();
        public static readonly List<string> ExternalCalls = new List<string>();
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> GuiLabels = new List<string>();
        public static readonly List<Rect> GuiLabelRects = new List<Rect>();
        public static string AppVersion = "1.0";
        public static int ScreenWidth = 1024;
        public static int ScreenHeight = 768;

        public static event Action Resetting;
        public static event Action Ticked;
        public static event Action<string> SceneLoading;

        public static string LastLoadedScene { get { return LoadedScenes.Count == 0 ? null : LoadedScenes[LoadedScenes.Count - 1]; } }

        public static void Reset(bool keepPlayerPrefs = false)
        {
            foreach (GameObject go in objects.ToList()) MarkDestroyed(go, false);
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Physics2D.contacts.Clear();
            pendingScene = null;
            pendingOperation = null;
            fixedAccumulator = 0;
            LoadedScenes.Clear();
            ExternalCalls.Clear();
            Log.Clear();
            GuiLabels.Clear();
            GuiLabelRects.Clear();
            Resources.registered.Clear();
            Input.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            Time.deltaTime = FrameTime;
            AudioListener.volume = 1;
            AudioListener.pause = false;
            Application.loadedLevelName = "";
            if (!keepPlayerPrefs) PlayerPrefs.DeleteAll();
            Resetting?.Invoke();
        }

        // Starts in a named scene, as the player starts in its first scene: the host builds it through SceneLoading.
        public static void LoadScene(string name)
        {
            Application.LoadLevel(name);
            ApplySceneLoad();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            Step(Math.Max(1, frames));
        }

        // Runs frames until the condition holds, for at least maxSeconds of game time and of real time (a WWW answers in real time).
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            float t = 0;
            while (!condition())
            {
                if (t >= maxSeconds && watch.Elapsed.TotalSeconds >= maxSeconds) return false;
                Frame();
                t += FrameTime;
                if (t >= maxSeconds) System.Threading.Thread.Sleep(5);
            }
            return true;
        }

        public static void KeyDown(KeyCode key) { Input.Press(key); }
        public static void KeyUp(KeyCode key) { Input.Release(key); }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
            Frame();
            Input.Release(key);
            Frame();
        }

        public static void MouseDown(Vector3 screen) { Input.mousePositionValue = screen; Input.MouseDown(); }
        public static void MouseUp(Vector3 screen) { Input.mousePositionValue = screen; Input.MouseUp(); }

        public static void Tap(Vector2 world)
        {
            Vector3 screen = WorldToScreen(world);
            MouseDown(screen);
            Frame();
            MouseUp(screen);
            Frame();
        }

        public static void TapObject(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) throw new InvalidOperationException("no active object named " + name);
            Collider2D c = go.GetComponent<Collider2D>();
            Tap(c != null ? (Vector2)c.WorldCenter : (Vector2)go.transform.position);
        }

        public static Vector3 WorldToScreen(Vector3 world)
        {
            Camera cam = Camera.main ?? Object.FindObjectOfType<Camera>();
            return cam == null ? world : cam.WorldToScreenPoint(world);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(o => !o.destroyed && !o.isPrefab).ToList();
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.Where(b => !b.destroyed && b.enabledValue && b.owner.activeInHierarchy).ToList();
        }

        static void Frame()
        {
            float dt = FrameTime * Time.timeScale;
            Time.time += dt;
            fixedAccumulator += dt;
            RunStarts();
            while (Time.timeScale > 0 && fixedAccumulator >= FixedStep - 1e-6f)
            {
                fixedAccumulator -= FixedStep;
                Time.deltaTime = FixedStep;
                foreach (MonoBehaviour b in Live()) if (b.started && Alive(b)) Send(b, "FixedUpdate");
                Physics2D.Simulate();
            }
            Time.deltaTime = dt;
            RunStarts();
            foreach (MonoBehaviour b in Live()) if (b.started && Alive(b)) Send(b, "Update");
            RunCoroutines();
            Ticked?.Invoke();
            foreach (MonoBehaviour b in Live()) if (b.started && Alive(b)) Send(b, "LateUpdate");
            // OnGUI is sent once per frame here, whereas Unity sends it at least twice a frame
            // (layout and repaint) and again for each input event.
            foreach (MonoBehaviour b in Live()) if (b.started && Alive(b)) Send(b, "OnGUI");
            ApplyDestroys();
            ApplySceneLoad();
            Input.EndFrame();
        }

        static bool Alive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabledValue && b.owner.activeInHierarchy;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Live())
            {
                if (b.started || !Alive(b)) continue;
                b.started = true;
                object r = Send(b, "Start");
                if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
            }
        }

        // Sends Awake and OnEnable to the behaviours of an object and its children that are now active.
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy || constructing) return;
            foreach (Component c in go.components.ToList())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabledValue && !b.enabledOnce && go.activeInHierarchy)
                {
                    b.enabledOnce = true;
                    Send(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static object Send(Component target, string message, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a message is rethrown out of Step to the host, and the
                // rest of that frame does not run; Unity logs it and goes on with the other
                // scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static MethodInfo FindMessage(Type type, string message, int arity)
        {
            var key = (type, message + arity);
            MethodInfo found;
            if (messages.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == message && mi.GetParameters().Length == arity);
                if (found != null) break;
            }
            messages[key] = found;
            return found;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.finished) continue;
                if (c.owner.destroyed || !c.owner.owner.activeInHierarchy)
                {
                    c.finished = true;
                    continue;
                }
                if (Waiting(c)) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.finished);
        }

        static bool Waiting(Coroutine c)
        {
            object w = c.waitingOn;
            if (w is WaitForSeconds) return Time.time < c.resumeAt;
            if (w is CustomYieldInstruction) return ((CustomYieldInstruction)w).keepWaiting;
            if (w is AsyncOperation) return !((AsyncOperation)w).isDone;
            if (w is Coroutine) return !((Coroutine)w).finished;
            return false;
        }

        internal static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch
                {
                    c.finished = true;
                    // A coroutine that throws is marked finished and the exception leaves the
                    // frame; Unity logs it and only that coroutine stops.
                    throw;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction))
                {
                    c.stack.Push((IEnumerator)y);
                    continue;
                }
                c.waitingOn = y;
                if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
            c.finished = true;
        }

        static void ApplyDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject) MarkDestroyed((GameObject)o, true);
                    else if (o is Component) DestroyComponent((Component)o, true);
                    else o.destroyed = true;
                }
            }
        }

        static void MarkDestroyed(GameObject go, bool notify)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) MarkDestroyed(child.gameObject, notify);
            foreach (Component c in go.components.ToList()) DestroyComponent(c, notify);
            go.destroyed = true;
            Transform p = go.transform.parentValue;
            if (p != null) p.children.Remove(go.transform);
            objects.Remove(go);
        }

        static void DestroyComponent(Component c, bool notify)
        {
            if (c.destroyed) return;
            MonoBehaviour b = c as MonoBehaviour;
            // Only OnDestroy is sent; Unity first sends OnDisable to a behaviour that is enabled
            // and active.
            if (notify && b != null && b.awoken) Send(b, "OnDestroy");
            c.destroyed = true;
            if (b != null) behaviours.Remove(b);
            if (c is Collider2D) colliders.Remove((Collider2D)c);
            if (!(c is Transform)) c.owner.components.Remove(c);
        }

        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        static void ApplySceneLoad()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            AsyncOperation op = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && go.transform.parentValue == null && !go.keepOnLoad && !go.isPrefab) MarkDestroyed(go, true);
            }
            foreach (Coroutine c in coroutines) if (c.owner.destroyed) c.finished = true;
            coroutines.RemoveAll(c => c.finished);
            if (!SceneIndex.Contains(name)) SceneIndex.Add(name);
            Application.loadedLevelName = name;
            LoadedScenes.Add(name);
            SceneLoading?.Invoke(name);
            op.done = true;
            int index = SceneIndex.IndexOf(name);
            foreach (MonoBehaviour b in Live()) Send(b, "OnLevelWasLoaded", index);
        }

        // Instantiate: copies an object with its children and the serialized fields of its components; references
        // inside the copied hierarchy point at the copies, as in Unity.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            constructing = true;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, null, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            finally
            {
                constructing = false;
            }
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Awaken(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            if (parent != null)
            {
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children) CopyHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour) ((Behaviour)to).enabledValue = ((Behaviour)from).enabledValue;
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly && from.GetType().Namespace != null && from.GetType().Namespace.StartsWith("UnityEngine");
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Any other object, such as an instance of a plain serializable class, is shared by
            // the original and the copy, whereas Unity's Instantiate gives the copy its own.
            return value;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to EngineHost.Log, not to a console, and a warning or error can be told
        /// apart only by its text prefix.
        /// </summary>
        public static void Log(object message) { EngineHost.Log.Add(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }

        public static void Assert(bool condition, string message)
        {
            if (!condition) Log("Assertion failed: " + message);
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Always false, as in a built player; inside Unity's Editor it is true.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string version { get { return EngineHost.AppVersion; } }
        /// <summary>
        /// Stored but never read: frame length comes from EngineHost.FrameTime.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static void LoadLevel(string name) { EngineHost.RequestScene(name); }
        /// <summary>
        /// Loads exactly like LoadLevel: the scene is built at the end of the current frame, with
        /// no background loading spread over later frames as in Unity.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineHost.RequestScene(levelName); }

        // A web page's function call: there is no page here, so the call is recorded.
        public static void ExternalCall(string functionName, params object[] args)
        {
            EngineHost.ExternalCalls.Add(functionName + "(" + string.Join(",", args) + ")");
        }
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.ScreenWidth; } }
        public static int height { get { return EngineHost.ScreenHeight; } }

        public static Resolution currentResolution
        {
            // Reports the window size, whereas Unity's currentResolution is the display's, which
            // differs when running in a window; the refresh rate is left unset here.
            get { return new Resolution { width = EngineHost.ScreenWidth, height = EngineHost.ScreenHeight }; }
        }
    }

    // Kept in memory for the process: a restart is a new GlobalGameSettings over the same prefs.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        // The stand-in's own: the host registers what a path holds; a GameObject becomes a prefab, out of the scene.
        public static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null)
            {
                if (go.transform.parent != null) go.transform.SetParent(null);
                go.isPrefab = true;
            }
            registered[path] = asset;
        }

        // Missing art and prefabs are blank placeholders.
        public static Object Load(string path)
        {
            Object asset;
            // A path with nothing registered, or whose asset was destroyed, gets a blank prefab
            // that is kept for later loads; Unity's Resources.Load returns null instead.
            if (registered.TryGetValue(path, out asset) && asset) return asset;
            GameObject blank = new GameObject(path);
            blank.isPrefab = true;
            registered[path] = blank;
            return blank;
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;
        internal static Vector3 mousePositionValue;

        public static Vector3 mousePosition { get { return mousePositionValue; } }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKeyDown(string name) { return down.Contains(Named(name)); }
        /// <summary>
        /// Only the left button (0) is reported; buttons 1 and 2 always read false, unlike in
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        static KeyCode Named(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
            }
            KeyCode k;
            // A name that matches no key gives KeyCode.None, so GetKeyDown returns false; Unity
            // throws an ArgumentException for an unknown key name.
            return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
        }

        internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        internal static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        internal static void MouseDown() { mouseHeld = true; mouseDown = true; }
        internal static void MouseUp() { if (mouseHeld) mouseUp = true; mouseHeld = false; }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDown = false;
            mouseUp = false;
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            mouseHeld = false;
            mousePositionValue = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    // A real HTTP GET. The host may point it at a stand-in server through HttpClient's default proxy.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly System.Threading.Tasks.Task<string> request;

        public WWW(string url)
        {
            request = client.GetStringAsync(url);
        }

        public override bool keepWaiting { get { return !request.IsCompleted; } }

        public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }

        public string error
        {
            get
            {
                // The shared client gives up after ten seconds, unlike Unity's WWW, which has no
                // timeout; a timed-out request ends cancelled with no exception, so its error
                // reads "request cancelled".
                if (!request.IsCompleted || request.IsCompletedSuccessfully) return null;
                Exception e = request.Exception == null ? null : request.Exception.GetBaseException();
                return e == null ? "request cancelled" : e.Message;
            }
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestScene(sceneName); }
        /// <summary>
        /// Build indexes here follow the order in which scenes were first loaded (SceneIndex), not
        /// Unity's build settings, so an index not yet reached is out of range and the list throws.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestScene(EngineHost.SceneIndex[sceneBuildIndex]); }

        public static Scene GetActiveScene()
        {
            string name = Application.loadedLevelName;
            // Before any scene is loaded, the name is empty and the build index is -1; in Unity a
            // scene is always active.
            return new Scene { name = name, buildIndex = EngineHost.SceneIndex.IndexOf(name) };
        }
    }
}
