// Stand-in for the Unity engine, not the engine: a plain frame loop with circle colliders; nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    /// <summary>
    /// A zero vector gives NaN here; Unity's normalized returns the zero vector.
    /// </summary>
    public Vector3 normalized => this * (1 / Distance(this, default));
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt(Dot(a - b, a - b));
}

public struct Quaternion
{
    public static Quaternion identity;
}

public struct Color
{
    public float r, g, b;
    public Color(float r, float g, float b) => (this.r, this.g, this.b) = (r, g, b);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Random
{
    static System.Random generator = new();
    public static void InitState(int seed) => generator = new System.Random(seed);
    public static int Range(int min, int max) => generator.Next(min, max);
    public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
}

public static class Time
{
    public static float deltaTime, time;
}

public static class Input
{
    public static Vector3 mousePosition;
    public static bool mouseHeld;
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new();
    /// <summary>
    /// Kept in memory only in this stub, so values last until the process ends; Unity saves them.
    /// </summary>
    public static int GetInt(string key, int defaultValue) => ints.GetValueOrDefault(key, defaultValue);
    public static void SetInt(string key, int value) => ints[key] = value;
}

public class Object
{
    /// <summary>
    /// The rotation argument is ignored in this stub; Unity applies it.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position = default, Quaternion rotation = default)
    {
        var copy = new GameObject();
        foreach (var component in original.components)
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        Engine.Add(copy);
        return copy;
    }
}

public class GameObject
{
    public readonly List<Component> components = new();
    public bool activeSelf = true;
    public Transform transform => GetComponent<Transform>() ?? AddComponent<Transform>();
    /// <summary>
    /// Only sets the flag here; Unity also sends OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
    internal void Send(string method, params object[] args)
    {
        foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
        {
            behaviour.Send(method, args);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
    public static void print(object message) => Console.Error.WriteLine(message);
    /// <summary>
    /// Each later step runs once per frame in Engine.Frame whatever the routine yields; Unity waits
    /// on yield instructions such as WaitForSeconds.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine.Routines.Add(routine);
        }
    }
    public void Invoke(string methodName, float time) => Engine.Invokes.Add((this, methodName, Time.time + time));
    internal void Send(string method, params object[] args) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class Transform : Component
{
    public Vector3 position;
}

public class Camera : Component
{
    public static Camera main;
    public float nearClipPlane = 0.3f;
    // 1600 by 900 pixels, 45 to a world unit, centred on the origin
    public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * 1600, v.y * 900, v.z));
    public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - 800) / 45, (p.y - 450) / 45, p.z);
    public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x * 45 + 800, p.y * 45 + 450, p.z);
}

public class Material
{
    public readonly Dictionary<string, Color> colors = new();
    public void SetColor(string name, Color value) => colors[name] = value;
}

public class SpriteRenderer : Component
{
    public Color color;
}

public class Mesh
{
    public Vector3[] vertices;
    public Vector2[] uv;
    public int[] triangles;
}

public class MeshFilter : Component
{
    public Mesh mesh = new Mesh();
}

public class LineRenderer : Component
{
    public int positionCount;
    public Vector3[] positions;
    public void SetPositions(Vector3[] value) => positions = (Vector3[])value.Clone();
}

public class Rigidbody2D : Component
{
    public Vector2 position
    {
        get => transform.position;
        set => transform.position = value;
    }
    /// <summary>
    /// Moves at once in this stub; Unity moves the body at the next physics step.
    /// </summary>
    public void MovePosition(Vector2 value) => position = value;
}

public class Collider2D : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
    public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
}

public class FixedJoint2D : Component
{
    public Rigidbody2D connectedBody;
}

public class ParticleSystem : Component
{
    public Color startColor;
    public ParticleSystem main => this;
}

public static class Engine
{
    public static readonly List<GameObject> Scene = new();
    internal static readonly List<IEnumerator> Routines = new();
    internal static readonly List<(MonoBehaviour behaviour, string method, float time)> Invokes = new();
    static readonly HashSet<(Collider2D, Collider2D)> touching = new();
    static GameObject dragged;
    static bool held;

    public static void Load(List<GameObject> objects)
    {
        Scene.Clear();
        objects.ForEach(Add);
    }

    internal static void Add(GameObject gameObject)
    {
        Scene.Add(gameObject);
        gameObject.Send("Awake");
    }

    static List<T> Active<T>() => Scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        Routines.RemoveAll(routine => !routine.MoveNext());
        foreach (var behaviour in Active<MonoBehaviour>())
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            behaviour.Send("Update");
        }
        if (Input.mouseHeld && !held)
        {
            var point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            dragged = Active<Collider2D>().FirstOrDefault(c => !c.isTrigger && Vector3.Distance(c.transform.position, point) <= c.radius)?.gameObject;
        }
        held = Input.mouseHeld;
        if (held)
        {
            dragged?.Send("OnMouseDrag");
        }
        foreach (var joint in Active<FixedJoint2D>().Where(j => j.connectedBody != null))
        {
            // Puts the connected body exactly on the joint's object each frame; Unity's joint
            // holds it through the physics solver.
            joint.connectedBody.position = joint.transform.position;
        }
        var colliders = Active<Collider2D>();
        foreach (var trigger in colliders.Where(c => c.isTrigger))
        {
            foreach (var other in colliders.Where(c => !c.isTrigger))
            {
                if (Vector3.Distance(trigger.transform.position, other.transform.position) >= trigger.radius + other.radius)
                {
                    touching.Remove((trigger, other));
                }
                else if (touching.Add((trigger, other)))
                {
                    // Only the trigger's object is told here, and no OnTriggerExit2D is ever sent;
                    // Unity sends the message to both objects and sends exit messages.
                    trigger.gameObject.Send("OnTriggerEnter2D", other);
                }
            }
        }
        foreach (var due in Invokes.Where(i => i.time <= Time.time).ToList())
        {
            Invokes.Remove(due);
            due.behaviour.Send(due.method);
        }
    }
}
