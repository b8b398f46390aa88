// Stand-in for UnityEngine physics (Physics.Raycast against box/sphere colliders and character controllers, Rigidbody, colliders, Collision, RaycastHit, CharacterController, LayerMask): real ray tests, no simulation step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct LayerMask
    {
        // Unity's built-in layers, then the project's own (its TagManager is not shipped; these are the names the code asks for).
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "HandlePoint", "RTModel", "ScreenShot", "NoCrash"
        };

        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }

    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();

        public Collider() { lock (all) all.Add(this); }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Distance along the ray to this collider, or -1 if missed.</summary>
        internal virtual float Intersect(Ray ray, out Vector3 normal)
        {
            return IntersectBox(ray, bounds, out normal);
        }

        internal static float IntersectBox(Ray ray, Bounds b, out Vector3 normal)
        {
            normal = Vector3.zero;
            float tmin = 0f, tmax = float.MaxValue;
            int axisHit = -1;
            float sign = 0f;
            for (int a = 0; a < 3; a++)
            {
                float o = ray.origin[a], d = ray.direction[a], lo = b.min[a], hi = b.max[a];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return -1f;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float s = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tmin) { tmin = t1; axisHit = a; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return -1f;
            }
            if (axisHit >= 0)
            {
                var n = Vector3.zero;
                n[axisHit] = sign;
                normal = n;
            }
            return tmin;
        }

        internal static float IntersectSphere(Ray ray, Vector3 c, float r, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = Vector3.Dot(oc, oc) - r * r;
            float disc = b * b - cc;
            if (disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f) t = -b + (float)Math.Sqrt(disc);
            if (t < 0f) return -1f;
            normal = (ray.origin + ray.direction * t - c).normalized;
            return t;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            // Rotation is ignored, so a rotated box is ray-tested as axis-aligned; Unity tests the
            // oriented box.
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius)); }
        }

        internal override float Intersect(Ray ray, out Vector3 normal)
        {
            return IntersectSphere(ray, transform.TransformPoint(center), WorldRadius, out normal);
        }
    }

    /// <summary>Moves its transform by the motion given (no collisions are solved).</summary>
    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            // Counts as grounded on any move that is not upward, even in mid-air; Unity sets this
            // only on touching ground.
            isGrounded = motion.y <= 0f;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }

        public override Bounds bounds
        {
            // Rays test this axis-aligned box, where Unity uses a capsule.
            get { return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2f, height, radius * 2f)); }
        }
    }

    public class Rigidbody : Component
    {
        const float mass = 1f; // the code never sets a mass
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        /// <summary>Changes the velocity as the force would over one physics step.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            const float step = 0.02f; // Unity's default fixed timestep
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Acceleration: velocity += force * step; break;
                default: velocity += force * step / mass; break;
            }
        }

        public void Sleep() { velocity = Vector3.zero; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        /// <summary>The nearest enabled, active collider on the mask hit by the ray within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude == 0f) return false;
            var ray = new Ray(origin, direction.normalized);
            float best = maxDistance;
            bool found = false;
            List<Collider> snapshot;
            lock (Collider.all)
            {
                Collider.all.RemoveAll(c => c == null);
                snapshot = new List<Collider>(Collider.all);
            }
            foreach (var c in snapshot)
            {
                // Triggers are always skipped, whereas Unity's Raycast hits them by default.
                if (!c.enabled || c.isTrigger || !c.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 n;
                float t = c.Intersect(ray, out n);
                // A ray starting inside a box is hit at distance 0; Unity does not report
                // colliders that contain the ray origin.
                if (t < 0f || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, normal = n, distance = t, collider = c };
            }
            return found;
        }
    }
}
