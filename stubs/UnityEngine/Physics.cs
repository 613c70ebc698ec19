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

[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

public class CharacterController : Collider
{
    public float radius { get; set; } = 0.5f;
    internal override float Radius => radius;
    public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
}

public class Collision(Collider collider) // the constructor is the host's: Unity makes these itself
{
    public Collider collider { get; } = collider;
    public GameObject gameObject => collider?.gameObject;
}

public struct Ray(Vector3 origin, Vector3 direction)
{
    Vector3 dir = direction.normalized;
    public Vector3 origin { get; set; } = origin;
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
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
    static readonly List<string> added = new();
    public int value { get => m_Mask; set => m_Mask = value; }
    public static implicit operator int(LayerMask mask) => mask.m_Mask;
    public static implicit operator LayerMask(int mask) => new() { m_Mask = mask };
    // Unity's built-in names, then each new name on the next free layer from 8, in the order first asked (-1 past 31).
    public static int NameToLayer(string layerName)
    {
        lock (added)
        {
            int i = Array.IndexOf(names, layerName);
            if (i >= 0) return i;
            if (!added.Contains(layerName) && added.Count < 24) added.Add(layerName);
            i = added.IndexOf(layerName);
            return i < 0 ? -1 : 8 + i;
        }
    }
    public static string LayerToName(int layer) => layer is >= 0 and < 8 ? names[layer] ?? "" : layer - 8 < added.Count && layer >= 8 ? added[layer - 8] : "";
    public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
}

public static class Physics
{
    static List<Collider> Colliders(int layerMask) => World.objects.Where(g => g.IsLive && (layerMask & 1 << g.layer) != 0)
        .SelectMany(g => g.comps).OfType<Collider>().Where(c => c.enabled).ToList();

    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) => Cast(ray, 0f, out hit, maxDistance, layerMask);
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
        Cast(new Ray(origin, direction), 0f, out hit, maxDistance, layerMask);
    public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) => Cast(ray, radius, out hit, maxDistance, layerMask);
    public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
        Cast(new Ray(origin, direction), radius, out hit, maxDistance, layerMask);
    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
        Colliders(layerMask).Where(c => Vector3.Distance(c.transform.position, position) <= c.Radius + radius).ToArray();

    // The nearest sphere, grown by the cast's radius, that the ray enters within maxDistance; a ray starting inside hits at 0.
    static bool Cast(Ray ray, float castRadius, out RaycastHit hit, float maxDistance, int layerMask)
    {
        hit = default;
        float best = float.PositiveInfinity;
        foreach (var c in Colliders(layerMask))
        {
            Vector3 center = c.transform.position, oc = center - ray.origin;
            float r = c.Radius + castRadius, b = Vector3.Dot(oc, ray.direction), d2 = oc.sqrMagnitude - b * b, t = 0f;
            if (oc.sqrMagnitude > r * r)
            {
                if (b < 0f || d2 > r * r) continue;
                t = b - Mathf.Sqrt(r * r - d2);
            }
            if (t > maxDistance || t >= best) continue;
            var at = ray.GetPoint(best = t);
            hit = new RaycastHit { collider = c, distance = t, point = t > 0f ? at + (center - at).normalized * castRadius : at };
        }
        return hit.collider is not null;
    }
}
