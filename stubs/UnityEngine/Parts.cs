// Stand-in for the Unity engine: the parts the scripts call. No rendering, rotation or physics
// beyond touching circles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
        float d = Distance(current, target);
        if (d <= maxDistanceDelta) return target;
        return new(current.x + (target.x - current.x) / d * maxDistanceDelta, current.y + (target.y - current.y) / d * maxDistanceDelta);
    }
}

public struct Quaternion { public static readonly Quaternion identity; }

public class SerializeField : Attribute { }

public class Sprite : Object { }

public class SpriteRenderer : Behaviour { }

public class WaitForSeconds(float seconds) { internal readonly float seconds = seconds; }

public static class Time { public static float deltaTime, timeScale = 1; }

public static class Input
{
    // Set by the host for one frame.
    public static Vector3 mousePosition;
    public static int buttonDown = -1;
    /// <summary>
    /// Only one button counts as pressed in a frame here, unlike Unity, where several buttons can
    /// go down in the same frame.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == buttonDown;
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Application
{
    public static event Action quitting;
    /// <summary>
    /// This stub only raises quitting and keeps running, while a Unity player closes the
    /// application.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

// Orthographic on an 800 by 600 pixel screen, 60 pixels to a unit, keeping the camera's z.
public class Camera : Behaviour
{
    /// <summary>
    /// Takes the first active camera whatever its tag, while Unity looks for one tagged MainCamera.
    /// </summary>
    public static Camera main => Engine.Active<Camera>().FirstOrDefault();
    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 400) / 60, (p.y - 300) / 60, 0);
}

// A clip, once played for its length, calls its event's method on the object. Clips are scene data.
public class Animator : Behaviour
{
    public Dictionary<string, (float length, string method)> clips = new();
    internal string state;
    internal float time;

    public void Play(string stateName) => (state, time) = (stateName, 0);
}

// A circle.
public class Collider2D : Behaviour
{
    public float radius = 0.5f;
    internal bool Reaches(Vector2 center, float range) => Vector2.Distance(center, transform.position) <= range + radius;
}

public class Collision2D { public ContactPoint2D[] contacts; }

public struct ContactPoint2D { public Collider2D collider, otherCollider; }

public static class Physics2D
{
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
        Engine.Active<Collider2D>().Where(c => c.Reaches(point, radius)).ToArray();
}
