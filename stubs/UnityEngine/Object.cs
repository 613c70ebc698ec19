// Stand-in for Unity's UnityEngine engine API (not served by any registry): Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, Transform, Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    static int lastId;
    internal int id = ++lastId;
    internal bool destroyed;
    string _name = "";
    public virtual string name { get => _name; set => _name = value; }
    public int GetInstanceID() => id;
    public override string ToString() => name + " (" + GetType().FullName + ")";
    // Unity's fake null: a destroyed object equals null.
    static bool Same(Object a, Object b) => a is null ? b is null || b.destroyed : b is null ? a.destroyed : ReferenceEquals(a, b);
    public static bool operator ==(Object a, Object b) => Same(a, b);
    public static bool operator !=(Object a, Object b) => !Same(a, b);
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public override bool Equals(object other) => (other == null || other is Object) && Same(this, other as Object);
    public override int GetHashCode() => id;

    public static T Instantiate<T>(T original) where T : Object => (T)World.Clone(original, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Clone(original, parent);
    public static void Destroy(Object obj) => World.Destroy(obj);
    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>(bool includeInactive = false) => World.Find(typeof(T), includeInactive).OfType<T>().ToArray();
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal bool prefabRoot;
    public Transform transform { get; }
    public bool activeSelf { get; internal set; } = true;
    public string tag { get; set; } = "Untagged";
    /// <summary>
    /// Any int is accepted here. Unity allows layers 0 to 31 only and reports an error for others.
    /// </summary>
    public int layer { get; set; }

    public GameObject(string name)
    {
        this.name = name;
        comps.Add(transform = new Transform { gameObject = this });
        World.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
    internal bool InScene { get { var t = transform; while (t.parentT is not null) t = t.parentT; return !t.gameObject.prefabRoot; } }
    internal bool IsLive => !destroyed && InScene && activeInHierarchy;
    public void SetActive(bool value) { if (activeSelf != value) { activeSelf = value; World.Refresh(this); } }
    /// <summary>
    /// A plain string comparison for any tag. Unity reports an error when the tag is not defined in
    /// the project.
    /// </summary>
    public bool CompareTag(string tag) => this.tag == tag;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        var c = AddRaw(type);
        c.Sync();
        return c;
    }
    internal Component AddRaw(Type type)
    {
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform)) throw new ArgumentException("Cannot add component " + type);
        var c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        comps.Add(c);
        return c;
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
    IEnumerable<GameObject> Tree(bool inactive) => !inactive && !activeInHierarchy ? Enumerable.Empty<GameObject>()
        : transform.children.SelectMany(c => c.gameObject.Tree(inactive)).Prepend(this);
}

public class Component : Object
{
    internal bool awoken, enabledLive;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject?.name; set => gameObject.name = value; }
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

    internal virtual bool On => true;
    // Brings Awake/OnEnable/OnDisable in line with the object's state, as Unity does.
    internal void Sync()
    {
        if (destroyed) return;
        if (!awoken && gameObject.IsLive) { awoken = true; World.Call(this, "Awake"); if (destroyed) return; }
        bool live = gameObject.IsLive, on = live && On;
        if (on && !enabledLive) { enabledLive = true; World.Call(this, "OnEnable"); }
        else if (!on && enabledLive) { enabledLive = false; World.Call(this, "OnDisable"); }
        if (!live) World.StopCoroutines(this);
    }
}

public class Behaviour : Component
{
    internal bool _enabled = true;
    public bool enabled { get => _enabled; set { if (_enabled != value) { _enabled = value; if (awoken) Sync(); } } }
    internal override bool On => _enabled;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
}

public class ScriptableObject : Object
{
    /// <summary>
    /// Only constructs the object. Unity's CreateInstance also runs the new object's Awake and
    /// OnEnable.
    /// </summary>
    public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
}

public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    internal int startFrame;
}

public class Transform : Component
{
    internal Transform parentT;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Transform parent { get => parentT; set => SetParent(value, true); }
    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        if (!parent) parent = null;
        for (var t = parent; t is not null; t = t.parentT)
            if (t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
        Vector3 p = position; Quaternion r = rotation;
        parentT?.children.Remove(this);
        (parentT = parent)?.children.Add(this);
        if (worldPositionStays) { position = p; rotation = r; }
        World.Refresh(gameObject);
    }
    // World position and rotation compose through the parent chain (no scale).
    public Vector3 position
    {
        get => parentT is null ? localPosition : parentT.position + parentT.rotation * localPosition;
        set => localPosition = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
    }
    public Quaternion rotation
    {
        get => parentT is null ? localRotation : parentT.rotation * localRotation;
        set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 forward => rotation * Vector3.forward;
    public void SetAsLastSibling() { if (parentT is not null && parentT.children.Remove(this)) parentT.children.Add(this); }
    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 worldPosition) { var d = worldPosition - position; if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, Vector3.up); }
}
