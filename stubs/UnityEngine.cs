// Stand-in for the Unity engine, which can't run here: only the members the scripts in src/ call,
// plus Engine, the engine's part that builds scenes through the host's code, runs frames and passes
// on clicks. What would be seen or heard is printed, a line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1})", x, y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name);
            clone.transform.position = position;
            Engine.Print($"placed {clone.name} at {position}");
            return clone;
        }

        public static void Destroy(GameObject obj)
        {
            if (obj != null && Engine.objects.Remove(obj))
            {
                Engine.Print("removed " + obj.name);
            }
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        public readonly GameObject parent;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        /// <summary>An object of the scene that is loading or loaded; hidden ones are built with active false.</summary>
        public GameObject(string name, GameObject parent = null, bool active = true)
        {
            this.name = name;
            this.parent = parent;
            activeSelf = active;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Engine.Print((value ? "shown " : "hidden ") + name);
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider2D : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Engine.Print("music started");
        public void Stop() => Engine.Print("music stopped");
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.ms + (int)Math.Round(time * 1000)));
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
        }
    }

    /// <summary>The engine's part: scenes, frames, timed Invokes, and clicks and pointing.</summary>
    public static class Engine
    {
        public const int frameMs = 100;
        internal static int ms;
        internal static int? pending;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour script, string method, int at)> invokes = new List<(MonoBehaviour, string, int)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        /// <summary>Every line printed, in order.</summary>
        public static readonly List<string> log = new List<string>();

        public static void Print(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>A prefab: an object that is not in the scene, only copied into it.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>The host's code that builds the objects of the scene at this build index.</summary>
        public static void Register(int index, Action build) => scenes[index] = build;

        public static void Load(int index)
        {
            pending = null;
            objects.Clear();
            invokes.Clear();
            Print("loaded scene " + index);
            scenes[index]();
            foreach (var script in Scripts())
            {
                script.Call("Awake");
            }
        }

        static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        public static void Frame()
        {
            ms += frameMs;
            foreach (var script in Scripts())
            {
                if (script.enabled && script.gameObject.activeInHierarchy)
                {
                    script.Call("Update");
                }
            }
            foreach (var due in invokes.Where(v => v.at <= ms).ToList())
            {
                invokes.Remove(due);
                due.script.Call(due.method);
            }
            if (pending is int index)
            {
                Load(index);
            }
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Wait(float seconds)
        {
            for (int t = 0; t < seconds * 1000 - 1; t += frameMs)
            {
                Frame();
            }
        }

        /// <summary>Sends OnMouseDown, OnMouseEnter or OnMouseExit to the scripts of the object of that name,
        /// if it is active and its collider enabled; false when the scene has no object of that name.</summary>
        public static bool Send(string name, string message)
        {
            var named = objects.Where(o => o.name == name).ToList();
            var hit = named.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<BoxCollider2D>() is { enabled: true });
            foreach (var script in hit?.components.OfType<MonoBehaviour>() ?? Enumerable.Empty<MonoBehaviour>())
            {
                script.Call(message);
            }
            return named.Count > 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}
