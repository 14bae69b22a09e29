// Stand-in for the Unity engine (UnityEngine), which can't be had outside Unity: only the members that
// src/Scripts call and the few that the start (example/) needs. Own code, written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Component.all.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        bool active = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { active = value; }
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            Component.all.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        internal static readonly List<Component> all = new List<Component>();//the scene's components in creation order
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
        /// <summary>
        /// Fixed axes in this stub, unlike Unity, where right and up turn with the transform's
        /// rotation.
        /// </summary>
        public Vector3 right => new Vector3(1, 0, 0);
        public Vector3 up => new Vector3(0, 1, 0);
    }

    public class Camera : Component
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
        //screen point = world point less the camera's position
        public Vector3 ScreenToWorldPoint(Vector3 position) => position + transform.position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position;
    }

    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public record struct Vector3Int(int x, int y, int z);

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color yellow => new Color(1, 1, 0, 1);
    }

    public enum TextAnchor { MiddleCenter }

    public static class Input
    {
        internal static Vector2 move;
        internal static int released = -1;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Here any axis name but "Mouse X" reads the vertical move; Unity throws for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Mouse X" ? move.x : move.y;
        public static bool GetMouseButtonUp(int button) => button == released;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts 0.02 seconds in this stub; Unity's deltaTime is the measured time of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Here Quit only raises quitting and the process goes on, while Unity's player shuts down.
        /// </summary>
        public static void Quit() { quitting?.Invoke(); }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play()//the sound device's stand-in: a line naming the sound
        {
            isPlaying = true;
            Console.WriteLine("sound: " + name);
        }
        public void Stop() { isPlaying = false; }
    }

    public class Grid : Component { }

    public class Collider2D : Component//a plain collider covers everything
    {
        internal virtual bool OverlapPoint(Vector2 point) => true;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.OverlapPoint(point)).ToArray();
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// The seconds are ignored here; in Unity, yielding it from a coroutine pauses that
        /// coroutine for that long.
        /// </summary>
        public WaitForSeconds(float seconds) { }
    }

    //Not Unity's API: the player's part that the start drives. Loads a scene, runs one frame with its input.
    public static class Player
    {
        public static Action<string> buildScene;//builds and wires a scene's objects (scenes are not files here)
        static GameObject pressed;//the object whose collider was under the pointer at the press

        public static void LoadScene(string sceneName)
        {
            Component.all.Clear();
            SceneManager.active = sceneName;
            SceneManager.pending = null;
            pressed = null;
            buildScene(sceneName);
            foreach (MonoBehaviour behaviour in Component.all.OfType<MonoBehaviour>().ToArray())
                Send(behaviour, "Awake");
        }

        //One frame: the pointer at mousePosition, moved by move in it; the left button held, or released (0 left, 1 right);
        //click, a UI button clicked in it, runs its onClick before the Updates.
        public static void Frame(Vector3 mousePosition, Vector2 move, bool held, int released = -1, Button click = null)
        {
            Input.mousePosition = mousePosition;
            Input.move = move;
            Input.released = released;
            MonoBehaviour[] behaviours = Component.all.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
                Begin(behaviour);
            click?.onClick.Invoke();
            if (held)
            {
                pressed ??= Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(mousePosition)).LastOrDefault()?.gameObject;
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject == pressed))
                    Send(behaviour, "OnMouseDrag");
            }
            else
                pressed = null;
            foreach (MonoBehaviour behaviour in behaviours)
                if (Begin(behaviour))
                    Send(behaviour, "Update");
            if (SceneManager.pending != null)
                LoadScene(SceneManager.pending);
        }

        static bool Begin(MonoBehaviour behaviour)//Start once, before the first Update, on an active object
        {
            if (!behaviour.gameObject.activeInHierarchy)
                return false;
            if (!behaviour.started)
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            return true;
        }

        static void Send(MonoBehaviour behaviour, string message) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
    }
}
