// A stand-in for the Unity engine, not the engine: the frame loop, levels, input, time, resources and
// preferences, with the calls a host program uses to lay out levels and prefabs and to drive frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: levels, prefabs, input, frames and what they report.</summary>
    public static class Engine
    {
        /// <summary>One frame lasts 1/30 s of game time, times Time.timeScale.</summary>
        public const float Step = 1f / 30f;

        /// <summary>Gets each line the engine reports: level loads, music, sounds, vibration and logs.</summary>
        public static Action<string> Report = delegate { };

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static bool building;
        private static List<Component> pendingAwake;
        private static List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        private static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static HashSet<GUITexture> hovered = new HashSet<GUITexture>();
        private static bool mouseKnown;
        internal static int pendingLevel = -1;

        public static bool HasQuit { get; internal set; }

        /// <summary>Registers a level; the order of registration gives its index.</summary>
        public static void AddLevel(string name, Action layout)
        {
            levels.Add(new KeyValuePair<string, Action>(name, layout));
        }

        /// <summary>Registers a prefab that Resources.Load gives under path; it is built once, out of the scene.</summary>
        public static void AddPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
        }

        internal static GameObject Prefab(string path)
        {
            if (!prefabs.ContainsKey(path) && prefabBuilders.ContainsKey(path))
            {
                building = true;
                try { prefabs[path] = prefabBuilders[path](); }
                finally { building = false; }
            }
            return prefabs.ContainsKey(path) ? prefabs[path] : null;
        }

        internal static int LevelIndex(string name)
        {
            int index = levels.FindIndex(l => l.Key == name);
            if (index < 0)
                throw new ArgumentException("No level named " + name);
            return index;
        }

        internal static string LevelName(int index) { return levels[index].Key; }

        /// <summary>Loads a level at once, as the engine does for the first scene.</summary>
        public static void Start(string level)
        {
            HasQuit = false;
            Time.timeScale = 1f;
            pendingLevel = LevelIndex(level);
            SwapLevel();
        }

        /// <summary>Touches and clicks a screen point (from the bottom left) in the next frame; the click
        /// counts for anyKeyDown.</summary>
        public static void Tap(float x, float y)
        {
            Input.touchList = new[] { new Touch { position = new Vector2(x, y), phase = TouchPhase.Began } };
            Input.mouse = new Vector3(x, y, 0f);
            Input.mouseDown = mouseKnown = Input.anyKey = true;
        }

        /// <summary>A touch that moves by a delta in the next frame.</summary>
        public static void Drag(float x, float y, float dx, float dy)
        {
            Input.touchList = new[] { new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), deltaTime = Step, phase = TouchPhase.Moved } };
        }

        /// <summary>Presses a key in the next frame; any name counts for anyKeyDown.</summary>
        public static void Key(string name)
        {
            KeyCode code;
            Input.key = Enum.TryParse(name, true, out code) ? code : KeyCode.None;
            Input.anyKey = true;
        }

        /// <summary>Runs frames for the given game seconds, or until the program quits.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step) && !HasQuit; i++)
                Frame();
        }

        public static void Frame()
        {
            // Each frame advances game time by a fixed 1/30 s times timeScale, whereas Unity
            // measures the real time between frames.
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            SendMouseEvents();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
                if (Running(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            Physics.Simulate(Time.deltaTime);
            foreach (Animation animation in Live().SelectMany(go => go.components.OfType<Animation>()).Where(a => a.enabled).ToList())
                animation.Sample();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
                if (Running(behaviour))
                    Call(behaviour, "Update");
            // OnGUI runs once an event, as in Unity: the layout, the click if there is one, then the
            // repaint that Show reports.
            foreach (EventType type in Input.mouseDown ? new[] { EventType.Layout, EventType.MouseUp, EventType.Repaint } : new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = type };
                GUI.Begin();
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
                    if (Running(behaviour))
                    {
                        GUIUtility.ScaleAroundPivot(new Vector2(1f, 1f), Vector2.zero);
                        Call(behaviour, "OnGUI");
                    }
            }
            foreach (GameObject go in destroyed.ToList())
                DestroyNow(go);
            destroyed.Clear();
            if (pendingLevel >= 0)
                SwapLevel();
            Input.touchList = new Touch[0];
            Input.mouseDown = Input.anyKey = false;
            Input.key = KeyCode.None;
        }

        /// <summary>A text view of the screen: the level, what OnGUI drew, GUITexts, GUITextures and visible objects.</summary>
        public static List<string> Show()
        {
            List<string> lines = new List<string> { "level " + Application.loadedLevelName };
            lines.AddRange(GUI.drawn);
            foreach (GameObject go in Live())
            {
                GUIText text = go.guiText;
                if (text && text.enabled)
                    lines.Add(string.Format("text {0}: \"{1}\" at {2}", go.name, text.text, Pixel(go, text.pixelOffset.x, text.pixelOffset.y)));
                GUITexture texture = go.guiTexture;
                if (texture && texture.enabled)
                    lines.Add(string.Format("gui {0}: {1} at {2}, {3:0}x{4:0}", go.name, texture.texture ? texture.texture.name : "-", Pixel(go, texture.pixelInset.x, texture.pixelInset.y), texture.pixelInset.width, texture.pixelInset.height));
            }
            Camera camera = Camera.main;
            if (camera)
                foreach (Transform root in Live().Where(go => go.GetComponentsInChildren<Renderer>().Any(r => r.enabled && r.gameObject.active)).Select(go => go.transform.root).Distinct())
                {
                    Vector3 point = camera.WorldToScreenPoint(root.position);
                    if (point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height)
                        lines.Add(string.Format("object {0}{1} at ({2:0}, {3:0})", root.name, root.renderer && root.renderer.material ? " [" + root.renderer.material.name + "]" : "", point.x, point.y));
                }
            return lines;
        }

        /// <summary>A GUI element's screen pixel from the bottom left: its viewport position plus an offset.</summary>
        private static Vector2 Pixel(GameObject go, float x, float y)
        {
            return new Vector2(go.transform.position.x * Screen.width + x, go.transform.position.y * Screen.height + y);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(go => go.active && !go.destroyed).ToList();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Running(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.active && !behaviour.gameObject.destroyed;
        }

        internal static void Awake(Component component)
        {
            if (building || !(component is MonoBehaviour))
                return;
            if (pendingAwake != null)
                pendingAwake.Add(component);
            else
                Call(component, "Awake");
        }

        /// <summary>Calls a message method declared on the script's class or a base class, public or not.</summary>
        internal static void Call(Component target, string name, params object[] args)
        {
            string key = target.GetType().FullName + "." + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type type = target.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                                 .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null)
                return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Transform child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>())
                Call(behaviour, "OnDestroy");
        }

        private static void SwapLevel()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                DestroyNow(go);
            Application.loadedLevel = pendingLevel;
            pendingLevel = -1;
            Time.timeSinceLevelLoad = 0f;
            hovered.Clear();
            Report("level " + LevelName(Application.loadedLevel));
            pendingAwake = new List<Component>();
            try { levels[Application.loadedLevel].Value(); }
            finally
            {
                List<Component> awake = pendingAwake;
                pendingAwake = null;
                foreach (Component component in awake.Where(c => c))
                    Call(component, "Awake");
            }
        }

        /// <summary>OnMouseEnter, OnMouseExit and OnMouseDown for the GUITextures under the mouse.</summary>
        private static void SendMouseEvents()
        {
            if (!mouseKnown)
                return;
            foreach (GUITexture texture in Live().Select(go => go.guiTexture).Where(t => t && t.enabled).ToList())
            {
                bool over = texture.HitTest(Input.mousePosition);
                if (over && hovered.Add(texture))
                    texture.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
                else if (!over && hovered.Remove(texture))
                    texture.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                if (over && Input.mouseDown)
                    texture.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 800 × 480 here, whereas Unity reports the size of the actual
        /// display or window.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        internal static string loadedLevelName { get { return Engine.LevelName(loadedLevel); } }
        /// <summary>
        /// This is true from a LoadLevel call until the swap at the end of that frame.
        /// </summary>
        public static bool isLoadingLevel { get { return Engine.pendingLevel >= 0; } }

        /// <summary>The level is swapped at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = Engine.LevelIndex(name); }
        public static void LoadLevel(int index) { Engine.LevelName(index); Engine.pendingLevel = index; }
        /// <summary>
        /// This loads like LoadLevel at the end of the frame and returns nothing, unlike Unity,
        /// which loads in the background and returns an AsyncOperation.
        /// </summary>
        public static void LoadLevelAsync(string name) { LoadLevel(name); }

        public static void Quit()
        {
            Engine.HasQuit = true;
            Engine.Report("quit");
        }
    }

    /// <summary>
    /// Only None and Escape exist here, whereas Unity's KeyCode has a member for every key; any
    /// other name pressed through Engine.Key becomes None.
    /// </summary>
    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] touchList = new Touch[0];
        internal static Vector3 mouse;
        internal static bool mouseDown, anyKey;
        internal static KeyCode key;

        public static Touch[] touches { get { return touchList; } }
        public static int touchCount { get { return touchList.Length; } }
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool anyKeyDown { get { return anyKey; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        /// <summary>
        /// This is true only for the one key set in the current frame, and only for that frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode code) { return anyKey && key == code; }
    }

    /// <summary>Kept in memory, and saved to one file when the host names one.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        /// <summary>Starts from the named file (null keeps them in memory only, starting empty).</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (path != null && File.Exists(path))
                foreach (string[] parts in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[1] == "float" ? (object)float.Parse(parts[2]) : parts[2];
        }

        internal static IEnumerable<string> Lines()
        {
            return values.OrderBy(v => v.Key).Select(v => v.Key + "\t" + (v.Value is int ? "int" : v.Value is float ? "float" : "string") + "\t" + v.Value);
        }

        /// <summary>Every key with its type and value, a line each.</summary>
        public static string Dump() { return string.Join(Environment.NewLine, Lines()); }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.ContainsKey(key) && values[key] is int ? (int)values[key] : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.ContainsKey(key) && values[key] is float ? (float)values[key] : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.ContainsKey(key) && values[key] is string ? (string)values[key] : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        /// <summary>
        /// In this stub every set rewrites the whole file at once, whereas Unity writes preferences
        /// to disk only on PlayerPrefs.Save or when the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            values[key] = value;
            if (file != null)
                File.WriteAllLines(file, Lines());
        }
    }

    public static class Resources
    {
        /// <summary>A text file under Resources/ beside the program, a registered prefab, or a blank asset of an
        /// art load, typed or untyped (art is not in the project); else null.</summary>
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            GameObject prefab = type.IsAssignableFrom(typeof(GameObject)) ? Engine.Prefab(path) : null;
            if (prefab != null)
                return prefab;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset { name = name, text = File.ReadAllText(file) };
            // An untyped or texture load of any path gives a blank 64 × 64 texture here, where
            // Unity returns null for a path with no asset.
            if (type == typeof(Texture2D) || type == typeof(Object))
                return new Texture2D(64, 64) { name = name };
            if (type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Font))
            {
                Object asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Report("log " + message); }
        /// <summary>
        /// Nothing is drawn here, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Handheld
    {
        /// <summary>
        /// Instead of vibrating the device, this stub only reports a line.
        /// </summary>
        public static void Vibrate() { Engine.Report("vibrate"); }
    }
}
