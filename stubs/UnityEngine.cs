// Stand-in for the Unity engine (UnityEngine): the members this project calls, and Host, which
// plays the engine's part of running frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// The stand-in has one scene, never unloaded, so every object stays anyway.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class MonoBehaviour : Object
    {
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();

        readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        readonly string name;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        /// <summary>
        /// Calls the component's Awake at once, as Unity does.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            components.Add(component);
            Invoke(component, "Awake");
            return component;
        }

        /// <summary>
        /// Calls the method of that name on every component that has one, at once.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour component in components.ToArray())
            {
                Invoke(component, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return all.Find(go => go.name == name);
        }

        internal static void UpdateAll()
        {
            foreach (GameObject go in all.ToArray())
            {
                foreach (MonoBehaviour component in go.components.ToArray())
                {
                    Invoke(component, "Update");
                }
            }
        }

        static void Invoke(MonoBehaviour component, string methodName, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Fills the public fields of T from the JSON keys of the same names.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum RuntimePlatform
    {
        LinuxEditor,
        Android,
        WebGLPlayer
    }

    public static class Input
    {
        internal static KeyCode[] held = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key)
        {
            return Array.IndexOf(held, key) >= 0;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Set by the host: the editor, or a player with its data folder.
    /// </summary>
    public static class Application
    {
        public static bool isEditor { get; set; } = true;

        public static RuntimePlatform platform { get; set; }

        public static string persistentDataPath { get; set; }
    }

    /// <summary>
    /// The engine's part, driven by the host program: frames, and what the microphone hears.
    /// </summary>
    public static class Host
    {
        public static bool noMicrophone;

        /// <summary>
        /// The sound at each sample since the recording began.
        /// </summary>
        public static Func<int, float> heard = sample => 0f;

        /// <summary>
        /// Runs one frame of deltaTime seconds with the given keys pressed in it: the microphone
        /// captures, the messages that the Java side sent since the last frame are delivered, then
        /// every component's Update is called.
        /// </summary>
        public static void Frame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            Input.held = keys;
            Microphone.Capture(deltaTime);
            com.unity3d.player.UnityPlayer.Deliver();
            GameObject.UpdateAll();
        }
    }
}
