// Stand-in for the Unity engine's API, not the engine: only the objects and components that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity would also send OnEnable or OnDisable.
            activeSelf = value;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        /// <summary>
        /// Awake does not run here but at the next Host.Step, whereas Unity calls Awake inside
        /// AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public enum KeyCode { Return, Space }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        // Key names as the scripts write them: "space", "return".
        public static bool GetKeyDown(string name)
        {
            // An unknown name gives false here, where Unity throws an ArgumentException.
            return Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = 60;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/targetFrameRate, unlike Unity's measured frame time; targetFrameRate starts
        /// at 60 here but at -1 in Unity.
        /// </summary>
        public static float deltaTime => 1f / Application.targetFrameRate;
    }

    // The player's log: standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public class AudioClip : Object
    {
    }

    // No audio device: playing writes the clip's name to the log.
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play(ulong delay)
        {
            // The delay argument is ignored.
            Debug.Log("play " + clip.name);
        }
    }

    // No renderer: a material only keeps the values set on it.
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetVector(string property, Vector4 value)
        {
            values[property] = value;
        }

        public void SetFloat(string property, float value)
        {
            values[property] = value;
        }

        public Vector4 GetVector(string property)
        {
            return (Vector4)values[property];
        }

        public float GetFloat(string property)
        {
            return (float)values[property];
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName)
        {
        }
    }
}
