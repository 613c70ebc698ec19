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

public class CharacterController : Collider
{
    public float radius { get; set; } = 0.5f;
    internal override float Radius => radius;
    /// <summary>
    /// Moves the position straight by motion, with no collision or sliding; Unity's
    /// CharacterController.Move stops at colliders.
    /// </summary>
    public void Move(Vector3 motion) => transform.position += motion;
}

public class Collision
{
    /// <summary>
    /// This has no setter and stays null in this stub; in Unity it holds the collider that was hit.
    /// </summary>
    public Collider collider { get; }
}

public struct Ray(Vector3 origin, Vector3 direction)
{
    Vector3 dir = direction.normalized;
    public Vector3 origin { get; set; } = origin;
    public Vector3 direction { get => dir; set => dir = value.normalized; }
}

public struct RaycastHit
{
    public Collider collider { get; internal set; }
}

[Serializable]
public struct LayerMask
{
    [SerializeField] int m_Mask;
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
    static readonly List<string> added = new();
    public static implicit operator int(LayerMask mask) => mask.m_Mask;
    public static implicit operator LayerMask(int mask) => new() { m_Mask = mask };
    // Unity's built-in names, then each new name on the next free layer from 8, in the order first asked (-1 past 31).
    public static int NameToLayer(string layerName)
    {
        lock (added)
        {
            int i = Array.IndexOf(names, layerName);
            if (i >= 0) return i;
            // Unity gives -1 for any name its layer settings do not define; this stub gives such a
            // name a layer of its own instead.
            if (!added.Contains(layerName) && added.Count < 24) added.Add(layerName);
            i = added.IndexOf(layerName);
            return i < 0 ? -1 : 8 + i;
        }
    }
    public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
}

public static class Physics
{
    static List<Collider> Colliders(int layerMask) => World.objects.Where(g => g.IsLive && (layerMask & 1 << g.layer) != 0)
        .SelectMany(g => g.comps).OfType<Collider>().Where(c => c.enabled).ToList();

    /// <summary>
    /// The default mask of -1 takes every layer here, Ignore Raycast too; Unity's Raycast and
    /// SphereCast default to a mask that leaves Ignore Raycast out.
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) => Cast(ray, 0f, out hit, maxDistance, layerMask);
    public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) => Cast(ray, radius, out hit, maxDistance, layerMask);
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
            // Unity's Raycast does not hit a collider that the ray starts inside; this stub does.
            if (oc.sqrMagnitude > r * r)
            {
                if (b < 0f || d2 > r * r) continue;
                t = b - Mathf.Sqrt(r * r - d2);
            }
            if (t > maxDistance || t >= best) continue;
            best = t;
            hit = new RaycastHit { collider = c };
        }
        return hit.collider is not null;
    }
}
