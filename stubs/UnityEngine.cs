// Stand-in for the Unity engine (UnityEngine.dll), which cannot run here: only the members that the
// scripts in src/ call, kept in memory, and PlayerLoop, the engine's part that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) =>
            GameObject.scene.Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
    }

    public class GameObject : Object
    {
        // The objects of the loaded scene.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public void SetActive(bool value) => active = value;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Finds active objects only, as Unity's does.
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Camera : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Debug.Log("AudioSource plays " + clip?.name);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        readonly List<(IEnumerator routine, double resumeAt)> coroutines = new List<(IEnumerator, double)>();

        // Runs the routine up to its first yield, as Unity does; PlayerLoop resumes it when its wait has passed.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, PlayerLoop.time + (routine.Current is WaitForSecondsRealtime wait ? wait.waitTime : 0)));
        }

        public void StopAllCoroutines() => coroutines.Clear();

        internal void ResumeCoroutines()
        {
            foreach (var coroutine in coroutines.Where(c => c.resumeAt <= PlayerLoop.time + 1e-6).ToArray())
            {
                coroutines.Remove(coroutine);
                StartCoroutine(coroutine.routine);
            }
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) => waitTime = time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        // Kept in memory for the run; the host lists them.
        public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var value) && value is string text ? text : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out var value) && value is int number ? number : 0;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Application
    {
        // Nothing is opened here; the URLs are kept.
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    // Works through the platform that was activated, as Unity's does.
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }

    // The engine's part that the host drives, in frames of 10 ms of real time.
    public static class PlayerLoop
    {
        const double frameTime = 0.01;
        static long frames;
        public static double time => frames * frameTime;

        // The key is down for the next frame.
        public static void Press(KeyCode key) => Input.down.Add(key);

        // Runs the frames of that many seconds, and at least one: each calls Start once, then Update, on every
        // enabled script of an active object, and resumes the coroutines whose wait has passed.
        public static void Run(double seconds)
        {
            for (long end = frames + Math.Max(1, (long)Math.Round(seconds / frameTime)); frames < end; Input.down.Clear())
            {
                frames++;
                Each(b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
                Each(b => Call(b, "Update"));
                Each(b => b.ResumeCoroutines());
            }
        }

        static void Each(Action<MonoBehaviour> action)
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (behaviour.isActiveAndEnabled)
                    action(behaviour);
        }

        // Calls a script's method by name, private or not, as Unity does for its messages.
        internal static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class InputField : Behaviour { public string text = ""; }
    public class Button : Behaviour { public bool interactable = true; }
    public class Toggle : Behaviour { public bool isOn = true; }
    public class Image : Behaviour { public float fillAmount = 1; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        // The host registers a builder for each scene, standing in for Unity's scene files.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        // Drops the current scene's objects, calling OnDestroy on the scripts that have started, and builds the named one.
        public static void LoadScene(string sceneName)
        {
            var dropped = GameObject.scene.ToArray();
            GameObject.scene.Clear();
            foreach (var gameObject in dropped)
                gameObject.SetActive(false);
            foreach (var behaviour in dropped.SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.started))
                PlayerLoop.Call(behaviour, "OnDestroy");
            active = new Scene { name = sceneName };
            builders[sceneName]();
        }
    }
}
