// Stand-in for the Unity engine: it runs the scripts frame by frame, renders nothing and simulates
// no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class Object
{
    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() =>
        GameObject.All.Where(g => g.activeSelf).SelectMany(g => g.Components.OfType<T>()).ToArray();

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component =>
        (T)Copy(original.gameObject, position).Components[original.gameObject.Components.IndexOf(original)];

    public static GameObject Instantiate(GameObject original, Transform parent) => Copy(original, parent.position, parent);

    /// <summary>
    /// Removes the object at once and leaves objects parented to it in place. Unity delays
    /// destruction to the end of the frame and destroys children too.
    /// </summary>
    public static void Destroy(GameObject obj) => GameObject.All.Remove(obj);

    private static GameObject Copy(GameObject original, Vector3 position, Transform parent = null)
    {
        // The copy starts active even when the original is inactive, and cloned fields keep
        // pointing at the original's targets. Unity's Instantiate keeps the active state and
        // remaps references inside the copy.
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.position = position;
        copy.transform.parent = parent;
        original.Components.Skip(1).ToList().ForEach(c => copy.Add((Component)c.MemberwiseClone()));
        Array.ForEach(copy.Components.OfType<MonoBehaviour>().ToArray(), s => s.Enter(1, "Awake"));
        return copy;
    }
}

public class GameObject : Object
{
    internal static readonly List<GameObject> All = new();
    internal readonly List<Component> Components = new();

    public string name, tag;
    public readonly Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = Add(new Transform());
        All.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new() => Add(new T());

    public void SendMessage(string methodName) =>
        Array.ForEach(Components.OfType<MonoBehaviour>().ToArray(), s => s.Send(methodName));

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        (component as MonoBehaviour)?.Reset();
        Components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 eulerAngles;
    public Transform parent;

    public void Rotate(Vector3 axis, float angle) =>
        eulerAngles += new Vector3(axis.x * angle, axis.y * angle, axis.z * angle);
}

public class MonoBehaviour : Component
{
    private int _mPhase;
    private List<(int Frame, Action Run)> _mTimers;

    public void StartCoroutine(IEnumerator routine)
    {
        void Step()
        {
            if (routine.MoveNext())
            {
                Later((routine.Current as WaitForSeconds)?.Seconds ?? 0f, Step);
            }
        }
        Step();
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        void Call()
        {
            Send(methodName);
            Later(repeatRate, Call);
        }
        Later(time, Call);
    }

    internal void Reset()
    {
        _mPhase = 0;
        _mTimers = new();
    }

    internal void Enter(int phase, string message)
    {
        if (_mPhase < phase)
        {
            _mPhase = phase;
            Send(message);
        }
    }

    internal void Tick()
    {
        var due = _mTimers.FindAll(t => t.Frame <= Time.frameCount);
        _mTimers.RemoveAll(due.Contains);
        due.ForEach(t => t.Run());
    }

    internal void Send(string methodName) =>
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

    private void Later(float seconds, Action run) =>
        _mTimers.Add((Time.frameCount + (int)Math.Round(seconds / Time.deltaTime), run));
}

public static class Engine
{
    public static void Frame(IEnumerable<KeyCode> held)
    {
        Input.Hold(held);
        foreach (var phase in new Action<MonoBehaviour>[] { s => s.Enter(1, "Awake"), s => s.Enter(2, "Start"), s => s.Send("Update"), s => s.Tick(), s => s.Send("LateUpdate") })
        {
            Array.ForEach(Object.FindObjectsOfType<MonoBehaviour>(), phase);
        }
        Time.frameCount++;
    }

    public static void Clear()
    {
        GameObject.All.Clear();
        SceneManagement.SceneManager.pendingScene = null;
    }
}

public class WaitForSeconds(float seconds)
{
    internal readonly float Seconds = seconds;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0f) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 back => new Vector3(0f, 0f, -1f);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Quaternion
{
    public static readonly Quaternion identity;
}

public struct Rect
{
    public float x, y, width, height;
}

public class Camera : Component
{
    public Rect rect = new Rect { width = 1f, height = 1f };
}

public class SpriteRenderer : Component
{
    public bool enabled = true;
}

public class Collider2D : Component { }

public class Collision2D
{
    public GameObject gameObject;
}

public class AudioSource : Component
{
    public void Play() => Console.WriteLine("play " + gameObject.name);
}

public enum KeyCode
{
    Escape, UpArrow, DownArrow
}

public static class Input
{
    private static HashSet<KeyCode> _mHeld = new(), _mBefore = new();

    public static bool GetKey(KeyCode key) => _mHeld.Contains(key);

    public static bool GetKeyDown(KeyCode key) => GetKey(key) && !_mBefore.Contains(key);

    internal static void Hold(IEnumerable<KeyCode> keys)
    {
        _mBefore = _mHeld;
        _mHeld = new(keys);
    }
}

public static class Time
{
    /// <summary>
    /// Every frame lasts exactly 1/60 s in this stub, whereas Unity measures each frame's real
    /// duration.
    /// </summary>
    public static float deltaTime => 1f / 60f;

    public static int frameCount { get; internal set; }
}

public static class Screen
{
    /// <summary>
    /// Writable fields in this stub, while Unity's Screen.width and height are read-only.
    /// </summary>
    public static int width = 1920, height = 1080;
}

public static class Random
{
    private static readonly System.Random _mRandom = new();

    public static int Range(int min, int max) => _mRandom.Next(min, max);

    public static float Range(float min, float max) => min + (max - min) * _mRandom.Next(0x1000001) / 0x1000000f;
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static bool quitRequested;

    /// <summary>
    /// Only sets the flag the host loop checks, whereas Unity's Quit closes the player.
    /// </summary>
    public static void Quit() => quitRequested = true;
}
