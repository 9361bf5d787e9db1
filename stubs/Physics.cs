// Stand-in for Unity's physics: BoxColliders are axis-aligned boxes at their object's position, for ray casts,
// sphere overlaps and the trigger contacts that the frame loop (Engine) turns into messages. No rigid bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Enabled BoxColliders are gathered from the engine's live components; Raycast keeps the
    /// nearest box the ray enters, and OverlapSphere keeps every box whose closest point lies
    /// within the radius.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// These bounds ignore the object's rotation and scale, unlike Unity, where a BoxCollider
        /// turns and scales with its transform.
        /// </summary>
        internal Vector3 min => transform.position + center - size * 0.5f;
        internal Vector3 max => transform.position + center + size * 0.5f;

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = min, b = max, c = other.min, d = other.max;
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        internal static List<BoxCollider> Boxes() => Engine.Live().OfType<BoxCollider>().Where(b => b.enabled).ToList();

        // The nearest box that the ray enters; one that holds the origin is not entered.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            var d = direction.normalized;
            float nearest = float.PositiveInfinity;
            foreach (var box in Boxes())
            {
                Vector3 lo = box.min, hi = box.max;
                float enter = 0, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float a = (lo[i] - origin[i]) / d[i], b = (hi[i] - origin[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter > 0 && enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = origin + d * enter, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Boxes().Where(box =>
        {
            Vector3 lo = box.min, hi = box.max;
            var nearest = new Vector3(Math.Clamp(position.x, lo.x, hi.x), Math.Clamp(position.y, lo.y, hi.y), Math.Clamp(position.z, lo.z, hi.z));
            return Vector3.Distance(nearest, position) <= radius;
        }).ToArray();
    }
}
