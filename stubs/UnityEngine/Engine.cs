// Stand-in for the Unity engine, which can't be had here: objects, hierarchy and frame loop.
#pragma warning disable CS0660, CS0661 // equality stays by reference
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal virtual bool gone => false;

    // A destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.gone) && (b is null || b.gone);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static T[] FindObjectsOfType<T>() => Engine.Active<T>().ToArray();

    // Takes effect at the end of the frame.
    public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

    // References inside the copied hierarchy point at the copies; lists are the copy's own.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<object, object>();
        var copy = Copy(original, null, map);
        foreach (var (from, to) in map.Where(p => p.Key is Component))
            foreach (var f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                var v = f.GetValue(from);
                f.SetValue(to, v != null && map.TryGetValue(v, out var inside) ? inside : v is IList list && v is not Array ? Activator.CreateInstance(v.GetType(), list) : v);
            }
        copy.name += "(Clone)";
        // The rotation argument is never applied in this stub; Unity sets it on the copy.
        copy.transform.position = position;
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
    {
        var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
        copy.transform.parent = parent;
        map[original] = copy;
        map[original.transform] = copy.transform;
        foreach (var c in original.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
        foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, map);
        return copy;
    }
}

public class GameObject : Object
{
    public string name, tag = "Untagged";
    internal bool destroyed;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.roots.Add(transform);
    }

    internal override bool gone => destroyed;
    public Transform transform => (Transform)components[0];
    public bool activeSelf { get; internal set; } = true;
    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent?.gameObject.activeInHierarchy ?? true);
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string t) => tag == t;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        var c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    // Finds only active objects.
    public static GameObject Find(string name) => Engine.Active<Transform>().FirstOrDefault(t => t.gameObject.name == name)?.gameObject;
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    internal override bool gone => gameObject.destroyed;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class Transform : Component
{
    public Vector3 localPosition, localScale = new(1, 1, 1);
    Transform up;
    internal readonly List<Transform> children = new();

    public Transform parent
    {
        get => up;
        set
        {
            (up?.children ?? Engine.roots).Remove(this);
            up = value;
            (up?.children ?? Engine.roots).Add(this);
        }
    }

    public Vector3 position
    {
        get => (up?.position ?? default) + localPosition;
        // The parent's rotation and scale are ignored here, unlike in Unity, where both affect the
        // world position.
        set => localPosition = value - (up?.position ?? default);
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
}

// The host's side: runs one frame of the current scene.
public static class Engine
{
    internal static readonly List<Transform> roots = new();
    internal static readonly List<GameObject> doomed = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        var behaviours = Active<MonoBehaviour>();
        // Awake waits for the next Frame in this stub; Unity runs it as soon as the component is
        // added to an active object or instantiated.
        foreach (var b in behaviours.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
        foreach (var b in behaviours.Where(b => !b.started && b.isActiveAndEnabled)) { b.started = true; Call(b, "Start"); }
        foreach (var b in behaviours.Where(b => b.started && b.isActiveAndEnabled)) Call(b, "Update");

        // Routines keep running after their owner is destroyed or deactivated; Unity stops them.
        foreach (var r in routines.ToList())
        {
            routines.Remove(r);
            if (r.wait - Time.deltaTime > 0) routines.Add((r.owner, r.routine, r.wait - Time.deltaTime));
            else Resume(r.owner, r.routine);
        }

        var colliders = Active<Collider2D>();
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var a in colliders)
            foreach (var b in colliders)
                if (a != b && b.Reaches(a.transform.position, a.radius) && now.Add((a, b)) && !touching.Contains((a, b)))
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { contacts = new[] { new ContactPoint2D { collider = b, otherCollider = a } } });
        touching = now;

        foreach (var a in Active<Animator>().Where(a => a.state != null))
            if (a.clips.TryGetValue(a.state, out var clip) && (a.time += Time.deltaTime) >= clip.length)
            {
                a.state = null;
                Send(a.gameObject, clip.method);
            }

        foreach (var g in doomed)
        {
            // Only this object is flagged, so its children still compare unequal to null; Unity
            // destroys the children too.
            g.destroyed = true;
            (g.transform.parent?.children ?? roots).Remove(g.transform);
        }
        doomed.Clear();
        Input.buttonDown = -1;
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, (routine.Current as WaitForSeconds)?.seconds ?? 0));
    }

    internal static List<T> Active<T>() => Walk(roots).SelectMany(g => g.components.OfType<T>()).ToList();

    static IEnumerable<GameObject> Walk(IEnumerable<Transform> level) =>
        level.Where(t => t.gameObject.activeSelf).SelectMany(t => Walk(t.children).Prepend(t.gameObject));

    internal static void Send(GameObject target, string method, params object[] args)
    {
        foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) Call(b, method, args);
    }

    static void Call(MonoBehaviour b, string method, params object[] args) =>
        b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
}
