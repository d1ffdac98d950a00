// A plain stand-in for the Unity engine: objects, components and the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    internal virtual bool Alive => !destroyed;

    // As in Unity, a destroyed object compares equal to null and is false as a bool.
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    public static void Destroy(Object obj, float t = 0) => Host.Destroy(obj, t);

    public static T[] FindObjectsOfType<T>() where T : Object => Host.Live().SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();

    public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, t =>
    {
        t.position = position;
        t.rotation = rotation;
    });

    /// <summary>
    /// This stub copies only a GameObject, leaves its children out and gives the copy a new, active
    /// object. Unity can also copy a lone component, clones the whole hierarchy and keeps the
    /// original's active state.
    /// </summary>
    static T Instantiate<T>(T original, Action<Transform> place) where T : Object
    {
        var source = (GameObject)(Object)original;
        var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
        var map = new Dictionary<Object, Object> { [source] = copy };
        foreach (Component c in source.components)
        {
            map[c] = c is Transform ? copy.transform : copy.Add((Component)Activator.CreateInstance(c.GetType()));
        }
        // Public fields are copied as Unity serializes them; references to the original point at the copy.
        foreach (Component c in source.components)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = f.GetValue(c);
                f.SetValue(map[c], v is Object o && map.ContainsKey(o) ? map[o] : v);
            }
        }
        place?.Invoke(copy.transform);
        Host.Wake(new[] { copy });
        return (T)(Object)copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// In this stub only the flag flips. Unity sends OnEnable or OnDisable right away, and Awake on
    /// first activation.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag).ToArray();

    internal Component Add(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    internal IEnumerable<GameObject> Family() => transform.children.SelectMany(c => c.gameObject.Family()).Prepend(this);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    internal override bool Alive => !destroyed && gameObject.Alive;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.Family().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    internal List<Transform> children = new();
    Transform parentTransform;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public Vector3 position
    {
        get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
        set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
    }

    public Quaternion rotation
    {
        get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
        set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
    }

    public Vector3 localEulerAngles
    {
        get => localRotation.eulerAngles;
        set => localRotation = Quaternion.Euler(value);
    }

    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 forward => rotation * Vector3.forward;

    public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
}

public class Rigidbody : Component
{
    public Vector3 velocity;

    public Vector3 position
    {
        get => transform.position;
        set => transform.position = value;
    }
}

public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
}

// Axis-aligned: the object's rotation is ignored.
public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = new Vector3(1, 1, 1);

    internal Vector3 min => transform.position + center - size / 2;
    internal Vector3 max => transform.position + center + size / 2;
}

public class Collision
{
    public GameObject gameObject;
}

public class MeshRenderer : Component
{
    public bool enabled = true;
    public Material material;
}

public class Material : Object
{
}

public class ParticleSystem : Component
{
    public MainModule main = new MainModule { duration = 5 };
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    public struct MainModule
    {
        public float duration;
    }
}
