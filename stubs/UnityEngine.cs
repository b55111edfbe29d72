// Stand-in for the Unity engine: only what the scripts in src/ and the host in example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only a null check here; in Unity a destroyed object also converts to false.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    public static List<(float time, Action call)> invokes = new();

    public static void print(object message) => Console.WriteLine(message);

    /// <summary>
    /// The queued call reaches every component on the GameObject, while Unity's Invoke calls only
    /// this behaviour's method.
    /// </summary>
    public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, () => gameObject.SendMessage(methodName)));
}

public class GameObject : Object
{
    public string tag;
    public Transform transform;
    List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public bool activeInHierarchy { get; private set; } = true;

    public void SetActive(bool value) => activeInHierarchy = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found);

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new() { gameObject = this };
        components.Add(component);
        return component;
    }

    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component component in components)
        {
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, value == null ? null : [value]);
        }
    }
}

/// <summary>
/// A Transform's name is its own field, left null unless set, unlike Unity, where it is the
/// GameObject's name.
/// </summary>
public class Transform : Component
{
    public Vector3 position, localScale, eulerAngles;
    internal List<Transform> children = new();

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform p) => p?.children.Add(this);

    /// <summary>
    /// Angles are added and never wrapped, so they can go negative; Unity reports eulerAngles from
    /// 0 to 360.
    /// </summary>
    public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => default;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static float Distance(Vector3 a, Vector3 b) => System.Numerics.Vector3.Distance(new(a.x, a.y, a.z), new(b.x, b.y, b.z));

    public override string ToString() => $"({x}, {y}, {z})";
}

public record struct Color(float r, float g, float b);

public class Material : Object
{
    public Color color;
}

public class Sprite : Object;

public class AudioClip : Object;

public static class Random
{
    static float Between(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);

    public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
    {
        float h = Between(hueMin, hueMax) * 6, s = Between(saturationMin, saturationMax), v = Between(valueMin, valueMax);
        Func<float, float> channel = n => v - v * s * Math.Clamp(Math.Min((n + h) % 6, 4 - (n + h) % 6), 0, 1);
        return new Color(channel(5), channel(3), channel(1));
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;

    public void AddRelativeForce(float x, float y, float z)
    {
        float angle = transform.eulerAngles.y * MathF.PI / 180, step = Time.fixedDeltaTime;
        velocity = velocity + new Vector3((x * MathF.Cos(angle) + z * MathF.Sin(angle)) * step, y * step, (z * MathF.Cos(angle) - x * MathF.Sin(angle)) * step);
    }

    public bool IsSleeping() => velocity == default;
}

public record Collision(GameObject gameObject);

public class Renderer : Component
{
    public bool enabled = true;
    public Material material;
}

public class MeshRenderer : Renderer;

public class SpriteRenderer : Renderer;

public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
}

public class Animator : Component
{
    public void Play(string stateName) => Console.WriteLine("animation: " + stateName);
}

public static class Handheld
{
    public static void Vibrate() => Console.WriteLine("vibrate");
}

public static class Application
{
    public static void Quit() => Console.WriteLine("quit");

    public static void OpenURL(string url) => Console.WriteLine("open " + url);
}

public static class Time
{
    public static float time, deltaTime = 0.02f, fixedDeltaTime = 0.02f;
}

public static class Input
{
    public static Vector3 mousePosition;
    public static bool mouseDown, mouse, mouseUp;
    public static float mouseX;
    public static string key;

    public static bool GetKeyDown(string name) => name == key;
    public static bool GetMouseButtonDown(int button) => mouseDown;
    public static bool GetMouseButton(int button) => mouse;
    public static bool GetMouseButtonUp(int button) => mouseUp;
    /// <summary>
    /// The axis name is ignored, and the host's mouse delta is returned for every axis.
    /// </summary>
    public static float GetAxis(string axisName) => mouseX;
}

public class Camera
{
    public static Camera main = new();

    public Vector3 ScreenToWorldPoint(Vector3 position) => new(position.x / 100, position.y / 100, position.z);
}

public static class PlayerPrefs
{
    static Dictionary<string, int> prefs = new();

    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static int GetInt(string key) => prefs.GetValueOrDefault(key);

    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void DeleteAll() => prefs.Clear();
}
