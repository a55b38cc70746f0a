// Stand-in for the Unity engine, which is not rebuilt here: only the members that the scripts in
// src/ call, and a plain frame loop (Engine) that a host drives. No rendering, physics or sound
// output; a Quaternion only holds its Euler angles, and Instantiate copies a name, tag and place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>
        /// The clone is always active, even when the original is hidden, as the bullet and blast
        /// prefabs are; Unity gives the clone the original's active state and copies its components
        /// too.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Removal runs from a timer pass in Engine.Frames, so the object lingers until a frame
        /// reaches it; a destroyed component stays in its object's list, where GetComponent still
        /// finds it, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj, float delay = 0f) => Engine.At(Time.time + delay, () => Engine.Remove(obj));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A method that no script has is skipped silently; Unity's SendMessage logs an error when
        /// nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
                script.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void Invoke(string methodName, float time) => Engine.At(Time.time + time, () => { if (this) Call(methodName); });

        public static void print(object message) => Debug.Log(message);

        internal void Call(string methodName, params object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        /// <summary>
        /// This is only a reference: positions are world values, and moving a parent moves no
        /// child, unlike Unity.
        /// </summary>
        public Transform parent;

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation.eulerAngles = value;
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = MathF.Atan2(d.x, d.z) * 180f / MathF.PI;
            float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180f / MathF.PI;
            eulerAngles = new Vector3((pitch + 360f) % 360f, (yaw + 360f) % 360f, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public float sqrMagnitude => x * x + y * y + z * z;
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public class Collision
    {
        public Transform transform;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// A clip is recorded even when the source is disabled, which Unity refuses with a warning.
        /// </summary>
        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Animator : Behaviour
    {
        public readonly List<string> calls = new List<string>();
        public void SetBool(string name, bool value) => calls.Add(name + "=" + value);
        public void SetTrigger(string name) => calls.Add(name);
    }

    public class CapsuleCollider : Behaviour { }

    public class BoxCollider : Behaviour { }

    public static class Time
    {
        public static float time;
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static readonly List<string> logs = new List<string>();

        public static void Log(object message)
        {
            logs.Add(message + "");
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        internal string scene;
    }

    /// <summary>Keeps its values in a file on Save, so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));

        internal static void Clear()
        {
            values = new Dictionary<string, int>();
            File.Delete(path);
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public class HideInInspector : Attribute { }

    /// <summary>
    /// The host's side of the engine: runs frames over the scene's objects, and loads a scene by
    /// replacing its objects with what the builder registered under its name makes.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        internal static AsyncOperation loading;
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly List<(float time, Action action)> timers = new List<(float, Action)>();

        /// <summary>A new start on Android: no scene, time 0, nothing saved, granted or logged.</summary>
        public static void Reset()
        {
            LoadScene(null);
            loading = null;
            Time.time = 0f;
            Time.timeScale = 1f;
            Screen.sleepTimeout = 0;
            Application.platform = RuntimePlatform.Android;
            PlayerPrefs.Clear();
            Debug.logs.Clear();
            AndroidJavaObject.calls.Clear();
            AndroidPermissionsManager.granted.Clear();
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject obj in objects.ToArray())
                Remove(obj);
            routines.Clear();
            timers.Clear();
            scene = name;
            if (name == null)
                return;
            Console.WriteLine("[engine] scene " + name + " loaded");
            // A name with no builder leaves an empty scene under that name, where Unity fails to
            // load a scene that is missing from the build.
            if (scenes.TryGetValue(name, out Action build))
                build();
        }

        /// <summary>Each frame is 0.02 s of game time, scaled by Time.timeScale.</summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Time.time += 0.02f * Time.timeScale;
                foreach (MonoBehaviour script in Scripts().Where(script => !script.started))
                {
                    script.started = true;
                    script.Call("Start");
                }
                // FixedUpdate runs once per frame whatever the time scale, while Unity calls it on
                // a fixed step of scaled time, so at a tiny scale it rarely runs.
                foreach (MonoBehaviour script in Scripts())
                    script.Call("FixedUpdate");
                foreach (MonoBehaviour script in Scripts())
                    script.Call("Update");
                foreach (var entry in routines.ToArray())
                    if (!entry.owner || !(entry.routine.Current is AsyncOperation { isDone: false }) && !entry.routine.MoveNext())
                        routines.Remove(entry);
                foreach (var timer in timers.Where(timer => timer.time <= Time.time).ToArray())
                {
                    timers.Remove(timer);
                    timer.action();
                }
                if (loading != null)
                {
                    loading.progress = Math.Min(1f, loading.progress + 0.25f);
                    if (loading.progress >= 1f)
                    {
                        loading.isDone = true;
                        string next = loading.scene;
                        loading = null;
                        LoadScene(next);
                    }
                }
            }
        }

        static MonoBehaviour[] Scripts() =>
            objects.Where(obj => obj.activeSelf).SelectMany(obj => obj.components.OfType<MonoBehaviour>())
                .Where(script => script.enabled && script).ToArray();

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine));
        }

        internal static void At(float time, Action action) => timers.Add((time, action));

        internal static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                objects.Remove(gameObject);
                gameObject.components.ForEach(component => component.destroyed = true);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.loading = new AsyncOperation { scene = sceneName };
    }
}
