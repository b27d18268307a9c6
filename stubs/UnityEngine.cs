// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, so
// that they run headless in a console. Objects, components, messages, levels, input and prefs
// work as the scripts expect; nothing is drawn and no sound is made: sounds, opened links, logs
// and level loads are printed. Player, the stand-in's own class, is what the host and tests drive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }

    public class RectOffset { public int left; }

    public class GUIStyle
    {
        public int fontSize;
        public RectOffset padding = new RectOffset();
    }

    public class GUISkin { public GUIStyle[] customStyles; }

    public static class GUI
    {
        /// A tap inside the rectangle flips the value in the tap's first frame.
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            if (Player.mouseDown && position.Contains(Player.mouse)) value = !value;
            Player.toggles.Add((text, value, position));
            return value;
        }
    }

    /// <summary>
    /// Fixed at 600 by 1000, where Unity reports the real screen.
    /// </summary>
    public static class Screen { public static int width = 600, height = 1000; }

    public static class Time { public static float deltaTime; }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return key == Player.key; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && Player.mouseDown; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float Floor(float f) { return (float)Math.Floor(f); }
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        /// <summary>
        /// NextDouble never returns 1, while Unity's value can.
        /// </summary>
        public static float value { get { return (float)source.NextDouble(); } }
    }

    /// Kept in memory for the run.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Nothing reaches disk, unlike Unity, whose prefs survive between runs.
        /// </summary>
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static float GetFloat(string key) { return values.TryGetValue(key, out var v) && v is float f ? f : 0; }

        public static void SetFloat(string key, float value) { values[key] = value; }

        public static string GetString(string key) { return values.TryGetValue(key, out var v) ? v as string : ""; }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Player.load = index; }

        public static void LoadLevel(string name)
        {
            int index = Array.FindIndex(Player.levels, l => l.name == name);
            if (index < 0) Debug.LogError("Level '" + name + "' is not registered");
            else Player.load = index;
        }

        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

        public static void Quit() { Player.quit = true; }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        /// Copies the object with its children and components into the scene's root.
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = copyOf(source);
            copy.name = source.name + "(Clone)";
            // Only Awake is sent here; Unity also sends OnEnable to the copy.
            foreach (var c in copy.tree().SelectMany(g => g.components).ToArray()) Player.send(c, "Awake");
            if (original is GameObject) return copy as T;
            return copy.components[source.components.IndexOf((Component)(Object)original)] as T;
        }

        static GameObject copyOf(GameObject source)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Skip(1))
            {
                // A shallow copy: fields that point at parts of the original keep pointing there,
                // where Unity redirects them to the matching parts of the copy.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour m) m.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in source.transform.children)
                copyOf(child.gameObject).transform.parent = copy.transform;
            return copy;
        }

        public static void Destroy(Object target)
        {
            // Removal happens at once, unlike Unity, which destroys at the end of the current
            // frame.
            if (target is GameObject g)
            {
                foreach (var o in g.tree().ToArray())
                {
                    o.destroyed = true;
                    Player.scene.Remove(o);
                    o.components.ForEach(c => c.destroyed = true);
                }
                g.transform.parent = null;
            }
            else if (target is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>
        /// A component argument throws InvalidCastException here; Unity accepts one and keeps its
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

        public static T FindObjectOfType<T>() where T : Component { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Player.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal bool kept;
        internal List<Component> components = new List<Component>();

        /// A new object is in the scene; Player.Prefab makes one that is not.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Player.scene.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (Player.scene.Contains(this)) Player.send(c, "Awake");
            return c;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public void SendMessage(string method) { send(method); }

        public void SendMessage(string method, object value) { send(method, value); }

        void send(string method, params object[] args)
        {
            if (!Player.sendAll(this, method, args))
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name) { return Player.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        internal IEnumerable<GameObject> tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.tree()));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) { Debug.Log(message); }
    }

    /// Keeps its world position when parented; moving it carries its children.
    public class Transform : Component
    {
        Vector3 at;
        Transform up;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// Scale isn't inherited: a child's size ignores its parent's, and shrinking a parent
        /// leaves its children as they were, unlike Unity's multiplied world scale.
        /// </summary>
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return at; }
            set
            {
                var move = value - at;
                at = value;
                foreach (var c in children) c.position = c.position + move;
            }
        }

        public Transform parent
        {
            get { return up; }
            set { up?.children.Remove(this); up = value; up?.children.Add(this); }
        }

        public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
    }

    /// Orthographic with a half height of 5; screen points are pixels from the top left, as GUI
    /// rectangles have them.
    public class Camera : Behaviour
    {
        public float aspect = 0.6f;

        /// <summary>
        /// Takes the first active camera; Unity takes one tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        public Vector3 ScreenToWorldPoint(Vector2 p)
        {
            return new Vector3(transform.position.x + (p.x / Screen.width - 0.5f) * 10 * aspect,
                               transform.position.y + (0.5f - p.y / Screen.height) * 10, 0);
        }

        /// <summary>
        /// Unity returns a Vector3 with depth in z and screen y rising from the bottom; here z is
        /// dropped and y grows downward.
        /// </summary>
        public Vector2 WorldToScreenPoint(Vector3 p)
        {
            return new Vector2((p.x - transform.position.x) / (10 * aspect) * Screen.width + Screen.width / 2,
                               (transform.position.y - p.y) / 10 * Screen.height + Screen.height / 2);
        }
    }

    public class BoxCollider2D : Behaviour { }

    public class TextMesh : Component
    {
        public string text;
        public int fontSize;
        public Color color;
    }

    public class TextAsset : Object { public string text; }

    public class AudioClip : Object { }

    /// Sound is a device: what would be heard is printed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() { Console.WriteLine("Music: " + clip.name + (loop ? " (looping)" : "")); }

        public void Stop() { Console.WriteLine("Music stopped"); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("Sound: " + clip.name); }
    }

    /// The stand-in's own class: the engine's loop, driven by the host and the tests.
    public static class Player
    {
        public static (string name, Action build)[] levels = new (string, Action)[0];
        public static List<GameObject> scene = new List<GameObject>();
        public static List<(string label, bool on, Rect rect)> toggles = new List<(string, bool, Rect)>();
        public static bool quit;
        internal static int load = -1;
        internal static KeyCode key;
        internal static bool mouseDown;
        internal static Vector2 mouse;
        static KeyCode nextKey;
        static Vector2? nextTap;
        static GameObject pressed;
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// An asset: out of the scene, sent no messages, copied in by Instantiate.
        public static GameObject Prefab(string name)
        {
            var g = new GameObject(name);
            scene.Remove(g);
            return g;
        }

        public static void Restart()
        {
            foreach (var g in scene.ToArray()) Object.Destroy(g);
            LeanTween.tweens.Clear();
            quit = false;
            nextTap = null;
            nextKey = KeyCode.None;
            pressed = null;
            loadLevel(0);
        }

        public static void Tap(float x, float y) { nextTap = new Vector2(x, y); }

        public static void Press(KeyCode k) { nextKey = k; }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            key = nextKey;
            nextKey = KeyCode.None;
            mouseDown = nextTap != null;
            mouse = nextTap ?? mouse;
            nextTap = null;
            foreach (var b in behaviours(false)) { b.started = true; send(b, "Start"); }
            if (pressed != null) sendAll(pressed, "OnMouseUp");
            pressed = mouseDown ? hit(Camera.main.ScreenToWorldPoint(mouse)) : null;
            if (pressed != null) sendAll(pressed, "OnMouseDown");
            foreach (var b in behaviours(true)) send(b, "Update");
            LeanTween.update(dt);
            toggles.Clear();
            foreach (var b in behaviours(true)) send(b, "OnGUI");
            if (load < 0) return;
            foreach (var g in scene.ToArray()) if (g.transform.parent == null && !g.kept) Object.Destroy(g);
            loadLevel(load);
        }

        static void loadLevel(int index)
        {
            load = -1;
            Console.WriteLine("Level: " + levels[index].name);
            levels[index].build();
        }

        static MonoBehaviour[] behaviours(bool started)
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started == started).ToArray();
        }

        /// The collider holding the point that is nearest the camera (lowest z).
        static GameObject hit(Vector3 p)
        {
            return scene.Where(g => g.activeInHierarchy && g.GetComponent<BoxCollider2D>() != null && holds(g.transform, p))
                .OrderBy(g => g.transform.position.z).FirstOrDefault();
        }

        public static bool holds(Transform t, Vector3 p)
        {
            return Math.Abs(p.x - t.position.x) * 2 < Math.Abs(t.localScale.x) && Math.Abs(p.y - t.position.y) * 2 < Math.Abs(t.localScale.y);
        }

        internal static bool sendAll(GameObject g, string method, params object[] args)
        {
            return g.components.ToArray().Select(c => send(c, method, args)).ToArray().Contains(true);
        }

        /// Calls a behaviour's method by name whatever its access, as the engine does; an exception
        /// is logged and the frame goes on.
        internal static bool send(Component c, string method, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.destroyed || !c.gameObject.activeInHierarchy) return false;
            var id = (c.GetType(), method, args.Length);
            if (!methods.TryGetValue(id, out var m))
                methods[id] = m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) return false;
            Guard(() => m.Invoke(c, args.Select((a, i) => Convert.ChangeType(a, m.GetParameters()[i].ParameterType)).ToArray()));
            return true;
        }

        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                var cause = e is TargetInvocationException t ? t.InnerException : e;
                Debug.LogError(cause.GetType().Name + ": " + cause.Message);
            }
        }
    }
}
