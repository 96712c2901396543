// Stand-in for the Unity engine: box colliders, layers and 2D casts against them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Size { get { return Vector2.zero; } }

        /// <summary>The box in world space, scaled by the transform.</summary>
        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + new Vector3(offset.x * s.x, offset.y * s.y);
            Vector2 h = new Vector2(Math.Abs(Size.x * s.x) / 2f, Math.Abs(Size.y * s.y) / 2f);
            min = new Vector2(c.x - h.x, c.y - h.y);
            max = new Vector2(c.x + h.x, c.y + h.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size { get { return size; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Vector3 d = (Vector3)end - start;
            return Raycast(start, d, d.magnitude, layerMask);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = Cast(origin, 0f, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, radius, direction, distance, layerMask);
        }

        /// <summary>Sweeps a point, or a circle as a box grown by its radius, along the direction;
        /// hits are nearest first.</summary>
        static RaycastHit2D[] Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = ((Vector3)direction).normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D col in Engine.Colliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0)
                    continue;
                col.Box(out Vector2 min, out Vector2 max);
                if (Enter(origin, dir, distance, min.x - radius, max.x + radius, 0, out float t0, out float t1, out float nx)
                    && Enter(origin, dir, distance, min.y - radius, max.y + radius, 1, out float u0, out float u1, out float ny)
                    && Math.Max(t0, u0) <= Math.Min(t1, u1))
                {
                    float t = Math.Max(t0, u0);
                    Vector2 normal = t0 >= u0 ? new Vector2(nx, 0) : new Vector2(0, ny);
                    hits.Add(new RaycastHit2D { collider = col, distance = t, normal = normal, point = (Vector3)origin + (Vector3)dir * t });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>The part of the ray, from 0 to distance, inside one slab of a box.</summary>
        static bool Enter(Vector2 o, Vector2 d, float distance, float lo, float hi, int axis, out float t0, out float t1, out float normal)
        {
            float p = axis == 0 ? o.x : o.y;
            float v = axis == 0 ? d.x : d.y;
            normal = v > 0 ? -1 : 1;
            if (Math.Abs(v) < 1e-8f)
            {
                t0 = 0;
                t1 = distance;
                return p >= lo && p <= hi;
            }
            float a = (lo - p) / v, b = (hi - p) / v;
            t0 = Math.Max(0, Math.Min(a, b));
            t1 = Math.Min(distance, Math.Max(a, b));
            return t0 <= t1;
        }
    }
}
