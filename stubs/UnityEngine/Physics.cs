// Stand-in for the Unity engine's physics (UnityEngine): Physics, Physics2D, RaycastHit, RaycastHit2D,
// Collider, BoxCollider, Collider2D, CircleCollider2D, PolygonCollider2D, Rigidbody2D. Ray casts test
// the enabled colliders of active objects; a 2D body moves by plain Euler steps (no gravity, no contacts).
// Own code written from the project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal bool Live { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        // Distance along the ray to where it enters the box, or -1. The ray is taken into the
        // box's local space, so position, rotation and scale all count.
        internal float Intersect(Ray ray)
        {
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 c = center, s = size;
            float tMin = 0f, tMax = float.PositiveInfinity;
            if (!Slab(o.x, d.x, c.x - Math.Abs(s.x) * 0.5f, c.x + Math.Abs(s.x) * 0.5f, ref tMin, ref tMax)) return -1f;
            if (!Slab(o.y, d.y, c.y - Math.Abs(s.y) * 0.5f, c.y + Math.Abs(s.y) * 0.5f, ref tMin, ref tMax)) return -1f;
            if (!Slab(o.z, d.z, c.z - Math.Abs(s.z) * 0.5f, c.z + Math.Abs(s.z) * 0.5f, ref tMin, ref tMax)) return -1f;
            // A ray starting inside the box does not hit it.
            if (tMin <= 0f) return -1f;
            return tMin;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-12f)
                return o >= min && o <= max;
            float t0 = (min - o) / d, t1 = (max - o) / d;
            if (t0 > t1) { float tmp = t0; t0 = t1; t1 = tmp; }
            if (t0 > tMin) tMin = t0;
            if (t1 < tMax) tMax = t1;
            return tMin <= tMax;
        }
    }

    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public Vector2 offset { get; set; }

        internal bool Live { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

        // Whether a world point in the collider's plane lies inside the shape.
        internal virtual bool ContainsPoint(Vector3 world) { return false; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        // The circle stays round: its radius scales by the larger of the x and y scales.
        internal override bool ContainsPoint(Vector3 world)
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            Vector3 scale = t.lossyScale;
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            float dx = world.x - c.x, dy = world.y - c.y;
            return dx * dx + dy * dy <= r * r;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[] _points =
        {
            new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f)
        };

        // The outline in local space (copies in and out).
        public Vector2[] points
        {
            get { return (Vector2[])_points.Clone(); }
            set { _points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        // Even-odd test in local space.
        internal override bool ContainsPoint(Vector3 world)
        {
            Vector3 p = transform.InverseTransformPoint(world);
            float x = p.x - offset.x, y = p.y - offset.y;
            bool inside = false;
            for (int i = 0, j = _points.Length - 1; i < _points.Length; j = i++)
            {
                Vector2 a = _points[i], b = _points[j];
                if ((a.y > y) != (b.y > y) && x < (b.x - a.x) * (y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        // Nearest enabled BoxCollider of an active object that the ray enters.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (BoxCollider box in Scene.Components<BoxCollider>())
            {
                if (box == null || !box.Live) continue;
                float d = box.Intersect(ray);
                if (d < 0f || d >= best) continue;
                best = d;
                hitInfo = new RaycastHit { collider = box, distance = d, point = ray.origin + ray.direction * d };
            }
            return hitInfo.collider != null;
        }
    }

    public static class Physics2D
    {
        // Nearest enabled 2D collider of an active object whose shape holds the point where the
        // ray crosses the collider's plane (the z of its transform).
        public static RaycastHit2D GetRayIntersection(Ray ray)
        {
            return GetRayIntersection(ray, float.PositiveInfinity);
        }

        public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
        {
            RaycastHit2D result = new RaycastHit2D();
            float best = float.PositiveInfinity;
            Vector3 o = ray.origin, dir = ray.direction;
            if (Math.Abs(dir.z) < 1e-12f) return result;
            foreach (Collider2D col in Scene.Components<Collider2D>())
            {
                if (col == null || !col.Live) continue;
                float d = (col.transform.position.z - o.z) / dir.z;
                if (d < 0f || d > distance || d >= best) continue;
                Vector3 p = o + dir * d;
                if (!col.ContainsPoint(p)) continue;
                best = d;
                result = new RaycastHit2D { collider = col, distance = d, point = new Vector2(p.x, p.y) };
            }
            return result;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;

        Vector2 force;

        // Accumulates a force, applied at the next fixed step.
        public void AddForce(Vector2 force)
        {
            this.force = new Vector2(this.force.x + force.x, this.force.y + force.y);
        }

        // Plain Euler: velocity from the force, then position from the velocity; the force is spent.
        internal override void EngineFixedStep(float dt)
        {
            if (gameObject == null || !gameObject.activeInHierarchy) return;
            float m = mass > 0f ? mass : 1f;
            velocity = new Vector2(velocity.x + force.x / m * dt, velocity.y + force.y / m * dt);
            force = new Vector2(0f, 0f);
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
        }
    }
}
