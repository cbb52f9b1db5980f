// Stand-in for the Unity engine, which can't run here. It does the engine's part for the game's
// scripts and no more: objects and components, frames at 60 a second, the lifecycle messages,
// coroutines, 2D trigger overlaps, Instantiate, Resources, PlayerPrefs kept in a file, Input that
// the start sets for one frame. Engine holds the start's calls. Written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        public string name;

        /// <summary>
        /// Instantiate here sends no Awake or OnEnable to the clone's scripts, unlike Unity, which
        /// sends them at once for an active clone. Here they get Start on the next frame, and Awake
        /// only if the clone is later switched from inactive to active. Only the z angle of the
        /// rotation is used.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject clone = Copy(original, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            clone.name += "(Clone)";
            clone.transform.position = position;
            clone.transform.angle = rotation.z;
            return clone;
        }

        /// <summary>
        /// Has an empty body here, unlike Unity, where the object is kept when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform) { activeSelf = source.activeSelf };
            Transform from = source.transform, to = copy.transform;
            map[source] = copy;
            map[from] = to;
            to.SetParent(parent);
            to.localPosition = from.localPosition;
            to.angle = from.angle;
            to.localScale = from.localScale;
            foreach (var component in source.components.Skip(1))
            {
                var added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[component] = added;
            }
            foreach (var child in from.children) Copy(child.gameObject, to, map);
            return copy;
        }

        // Serialized fields are copied by value; references into the original's hierarchy point
        // into the copy, references to assets stay.
        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            // Only public instance fields are copied here, unlike Unity, which also copies private
            // fields marked SerializeField and skips public ones marked NonSerialized.
            foreach (var field in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(copy, Map(field.GetValue(source), map));
            }
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
                return copy;
            }
            if (value is Object || value is Delegate || !value.GetType().IsSerializable) return value;
            object fields = RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, fields, map);
            return fields;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, bool rectTransform = false)
        {
            this.name = name;
            transform = rectTransform ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity; it only stops coroutines whose
        /// owners are no longer active in the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!Engine.begun || was == activeInHierarchy) return;
            if (value)
            {
                Activate();
                return;
            }
            foreach (var routine in Engine.routines.Where(r => !r.owner.gameObject.activeInHierarchy).ToList()) routine.Stop();
        }

        internal void Activate()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
                if (behaviour.Live) behaviour.Send("OnEnable");
            }
            foreach (var child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf) child.gameObject.Activate();
            }
        }

        internal void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children) child.gameObject.Collect(found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            gameObject.Collect(found);
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool Live => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// On an inactive object this returns silently here, unlike Unity, which logs an error and
        /// starts nothing. No Coroutine handle is returned.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) return;
            var running = new Routine { owner = this, body = routine };
            Engine.routines.Add(running);
            running.Step();
        }

        public void StopAllCoroutines()
        {
            foreach (var routine in Engine.routines.Where(r => r.owner == this).ToList()) routine.Stop();
        }

        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal double until;
        internal bool alive = true;

        internal void Step()
        {
            if (body.MoveNext() && alive) until = Engine.time + (body.Current is WaitForSeconds wait ? wait.seconds : 0);
            else Stop();
        }

        internal void Stop()
        {
            alive = false;
            Engine.routines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    // The start's calls: a new scene, beginning it, running frames, and the roots to walk.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Action> later = new List<Action>();
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();
        internal static bool begun;
        internal static double time;

        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null);

        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            later.Clear();
            touching.Clear();
            begun = false;
            Camera.main = null;
        }

        // Awake and OnEnable for the scene's active objects, as Unity does when a scene loads.
        public static void Begin()
        {
            begun = true;
            foreach (var root in Roots.ToList()) if (root.activeSelf) root.Activate();
        }

        // Later runs an answer that an SDK gives after the call, on the next frame.
        internal static void Later(Action answer) => later.Add(answer);

        public static void Frame()
        {
            time += Time.deltaTime;
            var live = new List<MonoBehaviour>();
            foreach (var root in Roots.ToList()) root.Collect(live);
            foreach (var behaviour in live)
            {
                if (behaviour.started || !behaviour.Live) continue;
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Triggers();
            foreach (var behaviour in live) if (behaviour.Live) behaviour.Send("Update");
            var answers = later.ToList();
            later.Clear();
            answers.ForEach(answer => answer());
            foreach (var routine in routines.ToList()) if (routine.alive && time >= routine.until - 1e-6) routine.Step();
            Input.Clear();
        }

        // OnTriggerEnter2D goes to both objects when two circles start to overlap.
        static void Triggers()
        {
            // Any two enabled colliders raise OnTriggerEnter2D here, unlike Unity, which also
            // needs a Rigidbody2D and a trigger collider. Here only live scripts are told, while
            // Unity also sends the message to disabled MonoBehaviours.
            var colliders = new List<Collider2D>();
            foreach (var root in Roots.ToList()) root.Collect(colliders);
            colliders.RemoveAll(c => !c.enabled);
            var ids = colliders.Select(c => c.id).ToHashSet();
            touching.RemoveWhere(pair => !ids.Contains(pair.Item1) || !ids.Contains(pair.Item2));
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    var pair = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    Vector3 p = a.transform.position, q = b.transform.position;
                    float reach = a.radius * Math.Abs(a.transform.localScale.x) + b.radius * Math.Abs(b.transform.localScale.x);
                    if ((p.x - q.x) * (p.x - q.x) + (p.y - q.y) * (p.y - q.y) >= reach * reach)
                    {
                        touching.Remove(pair);
                    }
                    else if (touching.Add(pair))
                    {
                        Tell(a.gameObject, b);
                        Tell(b.gameObject, a);
                    }
                }
            }
        }

        static void Tell(GameObject target, Collider2D other)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.Live) behaviour.Send("OnTriggerEnter2D", other);
            }
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal float angle;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        float worldAngle => parent == null ? angle : parent.worldAngle + angle;

        public Vector3 position
        {
            // Adds parent positions only, ignoring the parents' rotation and scale, unlike Unity's
            // transform, which applies both to children.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value + parent.position * -1f;
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, (worldAngle % 360 + 360) % 360);
            set => angle = value.z - (parent == null ? 0 : parent.worldAngle);
        }

        public Quaternion rotation => new Quaternion { z = worldAngle };
        public Vector3 up => Turn(new Vector3(0, 1, 0));
        public Vector3 forward => new Vector3(0, 0, 1);
        public int childCount => children.Count;

        public void Rotate(Vector3 eulers) => angle += eulers.z;
        public void Translate(Vector3 translation) => position = position + Turn(translation);
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        public void SetParent(Transform newParent)
        {
            Vector3 at = position;
            float turned = worldAngle;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = at;
            angle = turned - (parent == null ? 0 : parent.worldAngle);
        }

        Vector3 Turn(Vector3 v)
        {
            double r = worldAngle * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a + (b + a * -1f) * t;
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    public struct Quaternion
    {
        internal float z;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + value * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 here, unlike Unity's measured frame time, so 60 frames always make one
        /// second.
        /// </summary>
        public static float deltaTime = 1f / 60f;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    // The start presses a key or the mouse for the next frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        static KeyCode? key;
        static bool down, up;

        public static bool GetKeyDown(KeyCode code) => key == code;
        public static bool GetMouseButtonDown(int button) => down && button == 0;
        public static bool GetMouseButtonUp(int button) => up && button == 0;
        public static void PressKey(KeyCode code) => key = code;

        public static void PressMouse(bool release, float x)
        {
            mousePosition = new Vector3(x, Screen.height / 2, 0);
            down = !release;
            up = release;
        }

        internal static void Clear()
        {
            key = null;
            down = up = false;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        public float orthographicSize = 5f;
        /// <summary>
        /// main is the first Camera built since Engine.Clear, unlike Unity, which finds an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public Camera() => main ??= this;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Application
    {
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/');
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ClockGame");
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// Reads only a file named path plus .json in a Resources folder beside the program and
        /// gives a TextAsset, or null for any other T, unlike Unity, which loads assets of many
        /// types from the build.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
        }
    }

    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        /// <summary>
        /// Only ints are kept here, in a text file read again on every call, unlike Unity, which
        /// also stores floats and strings in a platform store.
        /// </summary>
        static Dictionary<string, int> Read() => System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(line => line.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, prefs.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Only logs the clip's name here; no sound plays.
        /// </summary>
        public void Play() => Debug.Log("sound: " + clip?.name);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    // Animations are not played here.
    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }
    }

    // A circle of radius times the object's scale.
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) => menuItem = itemName;
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
