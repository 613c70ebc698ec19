// Stand-in for Unity's UnityEngine engine API (not served by any registry): the player loop, scene registry, lifecycle calls and Instantiate's cloning. World itself is not Unity's: it is the host's entry (play a frame, unload the scene, make a prefab asset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public static class World
{
    internal static readonly List<GameObject> objects = new();
    static readonly List<Coroutine> coroutines = new();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Host entry: plays one frame: pending Starts, Updates, coroutine steps.</summary>
    public static void Frame(float deltaTime = 1f / 30f)
    {
        Time.frameCount++;
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        var bs = objects.Where(g => g.IsLive).SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();
        foreach (var b in bs) if (b.enabledLive && !b.started) { b.started = true; Call(b, "Start"); }
        foreach (var b in bs) if (b.enabledLive && b.started) Call(b, "Update");
        foreach (var c in coroutines.ToList())
            if (!c.done && c.startFrame != Time.frameCount) Step(c);
        coroutines.RemoveAll(c => c.done);
    }

    /// <summary>Host entry: a new empty world (everything destroyed; time, counters and loaded assets reset).</summary>
    public static void Unload()
    {
        foreach (var g in objects.Where(g => g.transform.parentT is null).ToList()) Destroy(g);
        objects.ForEach(g => g.destroyed = true); // made by OnDisable calls
        objects.Clear();
        coroutines.Clear();
        Time.time = Time.deltaTime = 0f;
        Time.frameCount = Handheld.VibrateCount = 0;
        Resources.cache.Clear();
    }

    /// <summary>Host entry: a new GameObject that is an asset (a prefab), not in the scene.</summary>
    public static GameObject Prefab(string name) => new(name) { prefabRoot = true };

    internal static void Refresh(GameObject g)
    {
        if (g.destroyed) return;
        foreach (var c in g.comps.ToList()) c.Sync();
        foreach (var t in g.transform.children.ToList()) Refresh(t.gameObject);
    }

    // Calls a lifecycle method (any visibility, no parameters) of the object's class chain; exceptions are logged, as in Unity.
    internal static void Call(Object target, string name)
    {
        var type = target.GetType();
        if (!methods.TryGetValue((type, name), out var m))
        {
            for (var t = type; m == null && !EngineBase(t); t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition);
            methods[(type, name)] = m;
        }
        try { m?.Invoke(target, null); }
        catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException); }
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null) throw new NullReferenceException("routine is null");
        if (!owner.gameObject.IsLive)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = owner, routine = routine, startFrame = Time.frameCount };
        coroutines.Add(c);
        Step(c);
        return c;
    }

    // Runs to the next yield; whatever is yielded waits a frame.
    static void Step(Coroutine c)
    {
        try { if (!c.routine.MoveNext()) c.done = true; }
        catch (Exception ex) { Debug.LogError(ex); c.done = true; }
    }

    internal static void StopCoroutines(Component owner)
    {
        foreach (var c in coroutines) if (ReferenceEquals(c.owner, owner)) c.done = true;
    }

    internal static IEnumerable<Object> Find(Type type, bool includeInactive) =>
        objects.Where(g => !g.destroyed && g.InScene && (includeInactive || g.activeInHierarchy))
            .SelectMany(g => g.comps.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToList();

    internal static void Destroy(Object obj)
    {
        if (obj is null || obj.destroyed) return;
        if (obj is GameObject g)
        {
            var tree = new List<GameObject>();
            void Walk(GameObject x) { tree.Add(x); foreach (var t in x.transform.children) Walk(t.gameObject); }
            Walk(g);
            var comps = tree.SelectMany(x => x.comps).ToList();
            foreach (var c in comps) if (c.enabledLive) { c.enabledLive = false; Call(c, "OnDisable"); }
            foreach (var c in comps)
            {
                StopCoroutines(c);
                c.destroyed = true;
            }
            foreach (var x in tree) { x.destroyed = true; objects.Remove(x); }
            g.transform.parentT?.children.Remove(g.transform);
        }
        else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
        else if (obj is Component c)
        {
            if (c.enabledLive) { c.enabledLive = false; Call(c, "OnDisable"); }
            StopCoroutines(c);
            c.destroyed = true;
            c.gameObject.comps.Remove(c);
        }
        else obj.destroyed = true;
    }

    // ---- Instantiate: the clone's fields that point into the original point into the clone ----
    internal static Object Clone(Object original, Transform parent)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var src = original as GameObject ?? ((Component)original).gameObject;
        var root = Build(src, null, map); // an asset until placed: nothing runs while it is filled
        root.name = src.name + "(Clone)";
        foreach (var p in map.ToList()) if (p.Key is Component oc && oc is not Transform) CopyFields(oc, p.Value, map);
        if (!parent) { root.transform.localPosition = src.transform.position; root.transform.localRotation = src.transform.rotation; }
        else { root.transform.parentT = parent; parent.children.Add(root.transform); }
        root.prefabRoot = false;
        Refresh(root);
        return (Object)map[original];
    }

    static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map)
    {
        var g = new GameObject(src.name) { activeSelf = src.activeSelf, tag = src.tag, layer = src.layer, prefabRoot = parent is null };
        if (parent is not null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
        map[src] = g;
        map[src.transform] = g.transform;
        g.transform.localPosition = src.transform.localPosition;
        g.transform.localRotation = src.transform.localRotation;
        foreach (var c in src.comps.Where(c => c is not Transform))
        {
            var n = g.AddRaw(c.GetType());
            if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled; // Collider's enabled is copied with its fields
            map[c] = n;
        }
        foreach (var t in src.transform.children) Build(t.gameObject, g.transform, map);
        return g;
    }

    static bool EngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);
    static bool Engine(Type t) => t.Namespace?.StartsWith("UnityEngine") == true;
    static bool Framework(Type t) => t.Namespace != null && (t.Namespace.StartsWith("System") || t.Namespace.StartsWith("Microsoft") || t.Namespace.StartsWith("Newtonsoft"));

    // All instance fields down the class chain, but the stand-in's own [NonSerialized] runtime records.
    static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        for (var t = from.GetType(); !EngineBase(t); t = t.BaseType)
            foreach (var f in t.GetFields(All))
                if (!(Engine(t) && f.IsDefined(typeof(NonSerializedAttribute), false)))
                    f.SetValue(to, CopyValue(f.GetValue(from), f.GetValue(to), map));
    }

    static object CopyValue(object v, object fresh, Dictionary<object, object> map)
    {
        if (v == null) return null;
        var t = v.GetType();
        if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
        if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : v;
        bool deep = t.IsDefined(typeof(SerializableAttribute), false) && !Framework(t) && !(t.IsValueType && Engine(t));
        if (t.IsValueType && !deep) return v;
        if (map.TryGetValue(v, out var done)) return done;
        if (v is Array a && t.GetArrayRank() == 1)
        {
            var n = Array.CreateInstance(t.GetElementType(), a.Length);
            map[v] = n;
            for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), null, map), i);
            return n;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var n = (IList)Activator.CreateInstance(t);
            map[v] = n;
            foreach (var item in (IList)v) n.Add(CopyValue(item, null, map));
            return n;
        }
        if (deep) // [Serializable] plain class or struct: copied deeply, as Unity serializes it
        {
            var n = t.IsValueType || t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType) map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
        // Other references: the clone keeps what its own field initializer made, else shares the original's.
        return fresh != null && fresh.GetType() == t ? fresh : v;
    }
}
