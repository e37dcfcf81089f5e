// Stand-in for the Unity engine's physics, kept plain: colliders are world-axis boxes, rigidbodies move
// by their velocity, triggers that start to overlap send OnTriggerEnter, and Raycast/BoxCast test the boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        [SerializeField] bool _enabled = true;
        [SerializeField] bool _isTrigger;

        public Collider() { all.Add(this); }

        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body) return body;
                }
                return null;
            }
        }
        /// <summary>
        /// Bounds stay aligned to the world axes and ignore rotation, so spheres and capsules act
        /// as boxes. Unity's bounds enclose the rotated shape, and its contacts use the true shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.TransformPoint(Center), Vector3.Scale(transform.lossyScale, Size)); } }
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 Size { get { return Vector3.one; } }
        internal bool Live { get { return _enabled && !destroyed && !gameObject.prefab && !gameObject.destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 _center, _size = Vector3.one;
        public Vector3 center { get { return _center; } set { _center = value; } }
        public Vector3 size { get { return _size; } set { _size = value; } }
        internal override Vector3 Center { get { return _center; } }
        internal override Vector3 Size { get { return _size; } }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 _center;
        [SerializeField] float _radius = 0.5f;
        public Vector3 center { get { return _center; } set { _center = value; } }
        public float radius { get { return _radius; } set { _radius = value; } }
        internal override Vector3 Center { get { return _center; } }
        internal override Vector3 Size { get { return Vector3.one * (2f * _radius); } }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 _center;
        [SerializeField] float _radius = 0.5f, _height = 2f;
        public Vector3 center { get { return _center; } set { _center = value; } }
        public float radius { get { return _radius; } set { _radius = value; } }
        public float height { get { return _height; } set { _height = value; } }
        internal override Vector3 Center { get { return _center; } }
        internal override Vector3 Size { get { return new Vector3(2f * _radius, Mathf.Max(_height, 2f * _radius), 2f * _radius); } }
    }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();
        [SerializeField] float _mass = 1f, _drag;
        [SerializeField] bool _useGravity = true, _isKinematic;

        public Rigidbody() { all.Add(this); }

        public Vector3 velocity { get; set; }
        /// <summary>
        /// Stored only: Step never turns a body by its angular velocity, while Unity rotates it.
        /// </summary>
        public Vector3 angularVelocity { get; set; }
        public float drag { get { return _drag; } set { _drag = value; } }
        public bool useGravity { get { return _useGravity; } set { _useGravity = value; } }
        public bool isKinematic { get { return _isKinematic; } set { _isKinematic = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (_isKinematic) return;
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / _mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Force: velocity += force / _mass * Time.fixedDeltaTime; break;
                default: velocity += force * Time.fixedDeltaTime; break;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>The layer collision matrix: triggers and nothing else honour it here.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        internal static void Step(float dt)
        {
            Prune(Rigidbody.all);
            foreach (Rigidbody body in Rigidbody.all.ToArray())
            {
                if (body.isKinematic || body.gameObject.prefab || !body.gameObject.activeInHierarchy) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                body.velocity *= Mathf.Max(0f, 1f - body.drag * dt);
                body.transform.position += body.velocity * dt;
            }
            Prune(Collider.all);
            Collider[] live = Collider.all.Where(c => c.Live).ToArray();
            Bounds[] box = live.Select(c => c.bounds).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Only pairs that include a trigger are tested, and no rigidbody is needed.
                    // Unity needs a rigidbody on one side for trigger messages, and it also sends
                    // stay, exit and collision messages, which never happen here.
                    if (!(a.isTrigger || b.isTrigger) || ignored[a.gameObject.layer, b.gameObject.layer] || a.gameObject == b.gameObject) continue;
                    if (!box[i].Intersects(box[j])) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach ((Collider a, Collider b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static void Prune<T>(List<T> list) where T : Component { list.RemoveAll(c => c.destroyed); }

        static void Enter(Collider self, Collider other)
        {
            Engine.SendMessage(self.gameObject, "OnTriggerEnter", other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.SendMessage(body.gameObject, "OnTriggerEnter", other);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, Vector3.zero, ray.direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation,
            float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // The orientation argument is ignored, so the box is always cast aligned to the world
            // axes, while Unity rotates it.
            return Cast(center, halfExtents, direction.normalized, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>Nearest box, grown by the half extents, that the ray enters within the distance; boxes it starts in are skipped.</summary>
        static bool Cast(Vector3 origin, Vector3 grow, Vector3 dir, out RaycastHit hit, float maxDistance, int mask, QueryTriggerInteraction query)
        {
            hit = default(RaycastHit);
            float best = maxDistance;
            foreach (Collider c in Collider.all.ToArray())
            {
                if (!c.Live || (mask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && query == QueryTriggerInteraction.Ignore)) continue;
                Bounds b = c.bounds;
                Vector3 min = b.min - grow, max = b.max + grow;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Get(origin, axis), d = Get(dir, axis), lo = Get(min, axis), hi = Get(max, axis);
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > enter)
                    {
                        enter = t1;
                        normal = Vector3.zero;
                        Set(ref normal, axis, d > 0 ? -1f : 1f);
                    }
                    exit = Math.Min(exit, t2);
                }
                if (miss || enter > exit || enter < 0f || enter > best) continue;
                best = enter;
                hit = new RaycastHit { collider = c, distance = enter, normal = normal, point = origin + dir * enter };
            }
            return hit.collider != null;
        }

        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
        static void Set(ref Vector3 v, int axis, float value) { if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value; }
    }
}
