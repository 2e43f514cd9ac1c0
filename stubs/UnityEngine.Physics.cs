// Stands in for the engine's camera and physics queries (UnityEngine: Camera, Collider, BoxCollider, Collider2D,
// BoxCollider2D, Physics.Raycast, Physics2D.OverlapPoint, RaycastHit). A plain stand-in: a perspective camera and
// ray/box tests, written for running the scripts on .NET; not the engine's code.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in GameObject.all)
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (var c in go.components)
                        if (c is Camera cam && cam.enabled)
                        {
                            if (go.tag == "MainCamera") return cam;
                            // With no enabled camera tagged MainCamera, this stub returns the
                            // first enabled camera on an active object, unlike Unity, whose
                            // Camera.main is null then.
                            first ??= cam;
                        }
                }
                return first;
            }
        }

        // Pixels per unit at depth 1.
        float Focal => Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Math.Abs(c.z) < 1e-6f ? 1e-6f : c.z;
            float f = Focal;
            return new Vector3(Screen.width * 0.5f + c.x * f / z, Screen.height * 0.5f + c.y * f / z, c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float f = Focal;
            var c = new Vector3((position.x - Screen.width * 0.5f) * position.z / f, (position.y - Screen.height * 0.5f) * position.z / f, position.z);
            return transform.position + transform.rotation * c;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float f = Focal;
            var dir = transform.rotation * new Vector3((position.x - Screen.width * 0.5f) / f, (position.y - Screen.height * 0.5f) / f, 1f);
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        // Slab test in the box's local space; the parameter along the ray is the same in both spaces.
        internal bool Hit(Ray ray, out float distance)
        {
            distance = 0;
            var o = transform.InverseTransformPoint(ray.origin);
            var d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            o -= center;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (Math.Abs(oo[i]) > hh[i]) return false;
                    continue;
                }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0 || float.IsNaN(tmin)) return false; // behind, or the ray starts inside
            distance = tmin;
            return true;
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset { get; set; } = Vector2.zero;
        public Vector2 size { get; set; } = Vector2.one;

        internal bool Contains(Vector2 p)
        {
            var l = transform.InverseTransformPoint(new Vector3(p.x, p.y, transform.position.z));
            return Math.Abs(l.x - offset.x) <= Math.Abs(size.x) / 2 && Math.Abs(l.y - offset.y) <= Math.Abs(size.y) / 2;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            // Only BoxCollider components are tested here, unlike Unity, where Physics.Raycast
            // hits every kind of 3D collider, such as sphere, capsule and mesh colliders.
            foreach (var go in GameObject.all)
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
                foreach (var c in go.components)
                    if (c is BoxCollider box && box.enabled && box.Hit(ray, out float t) && t <= maxDistance && (!found || t < hitInfo.distance))
                    {
                        found = true;
                        hitInfo = new RaycastHit { collider = box, distance = t, point = ray.GetPoint(t) };
                    }
            }
            return found;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = Physics.DefaultRaycastLayers;

        // Like the engine: when several overlap, the one with the lowest z.
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            Collider2D best = null;
            // Only BoxCollider2D components are tested here, unlike Unity, where OverlapPoint
            // considers every Collider2D shape.
            foreach (var go in GameObject.all)
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
                foreach (var c in go.components)
                    if (c is BoxCollider2D box && box.enabled && box.Contains(point)
                        && (best == null || box.transform.position.z < best.transform.position.z))
                        best = box;
            }
            return best;
        }
    }
}
