// Stand-in for the Unity engine, which is not rebuilt here: only the types and members that src/
// calls, and Engine, this stand-in's own small driver for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Keeps only a GameObject passed here; a component passed here is still destroyed with its
        /// object at the next load, whereas Unity keeps that object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Engine.kept.Add(target);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly GameObject parent;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            Engine.Objects.Add(this);
        }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (parent is null || parent.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }
        /// <summary>
        /// Matches the whole name only; a name with '/' is not read as a hierarchy path, as Unity's
        /// Find does.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        // Calls a method of the script by name, private ones too; false when it has none.
        internal bool Send(string method, params object[] args)
        {
            var m = Method(method);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return m != null;
        }
        MethodInfo Method(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add((this, methodName, Engine.time + time, repeatRate));
        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Method(methodName).Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            // After its first step a coroutine resumes once per frame whatever it yields, whereas
            // Unity honours waits such as WaitForSeconds.
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
        }
    }

    public class Collider : Component { }
    public class Rigidbody : Component { public bool isKinematic; }
    public class Playback : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
    public class Animation : Playback { }
    public class AudioSource : Playback { public float volume = 1; }
    /// <summary>
    /// progress starts at 0.9 and jumps to 1 with isDone on the next frame, rather than rising
    /// while a scene loads as in Unity.
    /// </summary>
    public class AsyncOperation { public bool isDone; public float progress = 0.9f; }
    public enum KeyCode { Escape }

    public static class Input { public static bool GetKey(KeyCode key) => Engine.held == key; }
    public static class Time { public static float timeScale = 1, deltaTime, time; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Application
    {
        /// <summary>
        /// A fixed value here; Unity reads it from the player settings.
        /// </summary>
        public static string identifier = "com.example.garbagetruck"; // placeholder bundle id
        public static void Quit() => Engine.Quit = true;
        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    // Kept in playerprefs.txt in the working directory, read at first use and written by Save.
    public static class PlayerPrefs
    {
        const string path = "playerprefs.txt";
        static Dictionary<string, double> prefs;
        static Dictionary<string, double> Prefs => prefs ??= !File.Exists(path) ? new Dictionary<string, double>()
            : File.ReadAllLines(path).Select(l => l.Split(' ')).ToDictionary(p => p[0], p => double.Parse(p[1], CultureInfo.InvariantCulture));
        static double Get(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;
        public static int GetInt(string key) => (int)Get(key);
        public static float GetFloat(string key) => (float)Get(key);
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void DeleteAll() => prefs = new Dictionary<string, double>();
        public static void Save() => File.WriteAllLines(path, Prefs.Select(p => p.Key + " " + p.Value.ToString("R", CultureInfo.InvariantCulture)));
    }

    // Unity's part: scene loads, frames of 0.02 s, fixed steps, invokes, coroutines and triggers.
    public static class Engine
    {
        public const float Step = 0.02f;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static string Scene;
        public static bool Quit;
        internal static readonly HashSet<Object> kept = new HashSet<Object>();
        internal static readonly List<(MonoBehaviour by, string method, double due, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        internal static readonly List<(MonoBehaviour by, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly List<(Collider other, GameObject trigger)> contacts = new List<(Collider, GameObject)>();
        internal static KeyCode? held;
        internal static double time;
        static long steps;
        static string pending;
        static AsyncOperation loading;

        public static AsyncOperation Load(string scene)
        {
            pending = scene;
            return loading = new AsyncOperation();
        }
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0 && !Quit; i--) Frame();
        }
        public static void Hold(KeyCode key)
        {
            held = key;
            Frame();
            held = null;
        }
        public static void Enter(Collider other, GameObject trigger)
        {
            contacts.Add((other, trigger));
            SendAll(trigger, "OnTriggerEnter", other);
        }
        public static void Exit(Collider other, GameObject trigger)
        {
            if (contacts.Remove((other, trigger))) SendAll(trigger, "OnTriggerExit", other);
        }
        static void SendAll(GameObject target, string message, params object[] args) =>
            target.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(message, args));
        static List<MonoBehaviour> Live() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        public static void Frame()
        {
            if (pending != null)
            {
                Objects.RemoveAll(o =>
                {
                    if (kept.Contains(o)) return false;
                    o.destroyed = true;
                    o.components.ForEach(c => c.destroyed = true);
                    return true;
                });
                invokes.RemoveAll(i => i.by.destroyed);
                coroutines.RemoveAll(c => c.by.destroyed);
                contacts.Clear();
                Scene = pending;
                pending = null;
                Scenes[Scene]();
                loading.isDone = true;
                loading.progress = 1;
            }
            for (List<MonoBehaviour> fresh; (fresh = Live().FindAll(b => !b.awoken)).Count > 0;)
                fresh.ForEach(b => { b.awoken = true; b.Send("Awake"); });
            Live().FindAll(b => !b.started).ForEach(b => { b.started = true; b.Send("Start"); });

            time += Step * Time.timeScale;
            Time.time = (float)time;
            for (; steps < (long)(time / Step + 1e-6); steps++)
            {
                Time.deltaTime = Step;
                Live().ForEach(b => b.Send("FixedUpdate"));
                foreach (var (other, trigger) in contacts.ToList())
                    if (trigger.activeInHierarchy) SendAll(trigger, "OnTriggerStay", other);
            }
            Time.deltaTime = Step * Time.timeScale;
            Live().ForEach(b => b.Send("Update"));

            foreach (var i in invokes.Where(i => i.due <= time + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.rate > 0) invokes.Add((i.by, i.method, i.due + i.rate, i.rate));
                i.by.Send(i.method);
            }
            foreach (var c in coroutines.ToList())
                if (!c.routine.MoveNext()) coroutines.Remove(c);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }
    /// <summary>
    /// value is neither clamped to a range nor reported to listeners, unlike Unity's Slider.
    /// </summary>
    public class Slider : Component { public float value; }
    /// <summary>
    /// No onClick here; clicks reach scripts only through the host's click command.
    /// </summary>
    public class Button : Component { public bool interactable = true; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Load(sceneName);
    }
}

namespace UnityEngine.SocialPlatforms.Impl { }
