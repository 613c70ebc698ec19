// Stand-in for Unity's UnityEngine physics API (not served by any registry): every collider is a sphere around its object's world position, on its object's layer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled { get; set; } = true;
    internal virtual float Radius => 0.5f;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
    internal override float Radius => radius;
}

[Flags]
public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

public class CharacterController : Collider
{
    public float radius { get; set; } = 0.5f;
    internal override float Radius => radius;
    public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
}

public class Collision
{
    public Collision(Collider collider) { this.collider = collider; } // host entry: Unity makes these itself
    public Collider collider { get; }
    public GameObject gameObject => collider?.gameObject;
}

public struct Ray
{
    Vector3 dir;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
    public Vector3 origin { get; set; }
    public Vector3 direction { get => dir; set => dir = value.normalized; }
    public Vector3 GetPoint(float distance) => origin + dir * distance;
}

public struct RaycastHit
{
    public Collider collider { get; internal set; }
    public Vector3 point { get; set; }
    public float distance { get; set; }
    public Transform transform => collider?.transform;
}

[Serializable]
public struct LayerMask
{
    [SerializeField] int m_Mask;
    static readonly string[] names = new string[32];
    static LayerMask()
    {
        names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
    }
    public int value { get => m_Mask; set => m_Mask = value; }
    public static implicit operator int(LayerMask mask) => mask.m_Mask;
    public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

    // Unknown names are registered on the next free layer from 8 on, in the order first asked (-1 when all are taken).
    public static int NameToLayer(string layerName)
    {
        lock (names)
        {
            int i = Array.IndexOf(names, layerName);
            if (i >= 0) return i;
            for (i = 8; i < 32; i++) if (names[i] == null) { names[i] = layerName; return i; }
            return -1;
        }
    }
    public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
    public static int GetMask(params string[] layerNames)
    {
        int mask = 0;
        foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
        return mask;
    }
}

public static class Physics
{
    static IEnumerable<Collider> Colliders(int layerMask) =>
        World.objects.Where(g => g.IsLive && (layerMask & (1 << g.layer)) != 0)
            .SelectMany(g => g.comps).OfType<Collider>().Where(c => c.enabled).ToList();

    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
        Cast(ray, 0f, out hit, maxDistance, layerMask);
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
        Cast(new Ray(origin, direction), 0f, out hit, maxDistance, layerMask);
    public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
        Cast(ray, radius, out hit, maxDistance, layerMask);
    public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
        Cast(new Ray(origin, direction), radius, out hit, maxDistance, layerMask);

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
        Colliders(layerMask).Where(c => Vector3.Distance(c.transform.position, position) <= c.Radius + radius).ToArray();

    // Nearest sphere (grown by the cast's radius) that the ray enters within maxDistance; a start inside hits at 0.
    static bool Cast(Ray ray, float castRadius, out RaycastHit hit, float maxDistance, int layerMask)
    {
        hit = default;
        float best = float.PositiveInfinity;
        foreach (var c in Colliders(layerMask))
        {
            Vector3 center = c.transform.position, oc = center - ray.origin;
            float r = c.Radius + castRadius, t;
            if (oc.sqrMagnitude <= r * r) t = 0f;
            else
            {
                float b = Vector3.Dot(oc, ray.direction), d2 = oc.sqrMagnitude - b * b;
                if (b < 0f || d2 > r * r) continue;
                t = b - Mathf.Sqrt(r * r - d2);
            }
            if (t > maxDistance || t >= best) continue;
            best = t;
            var at = ray.GetPoint(t);
            hit = new RaycastHit { collider = c, distance = t, point = t > 0f ? at + (center - at).normalized * castRadius : at };
        }
        return !(hit.collider is null);
    }
}
