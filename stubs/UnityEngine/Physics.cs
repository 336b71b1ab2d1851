// Stand-in for the Unity engine's physics (UnityEngine): plain sphere and box volumes, trigger and
// collision messages, ray and sphere casts. No solid-body simulation: nothing pushes back.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        public bool isTrigger;
        [SerializeField]
        public bool enabled = true;
        /// <summary>Radius of the sphere volume, used when no box size is set.</summary>
        [SerializeField]
        internal float sphere = 0.5f;
        [SerializeField]
        internal Vector3 box;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        bool IsBox => box.sqrMagnitude > 0f;

        /// <summary>The volume in the collider's own space, grown by _margin.</summary>
        internal bool Contains(Vector3 _point, float _margin = 0f)
        {
            var local = Quaternion.Inverse(transform.rotation) * (_point - transform.position);
            if (!IsBox)
            {
                return local.magnitude <= sphere + _margin;
            }
            var closest = Clamp(local, box / 2f);
            return (local - closest).magnitude <= _margin;
        }

        static Vector3 Clamp(Vector3 _v, Vector3 _half) => new Vector3(
            Math.Clamp(_v.x, -_half.x, _half.x), Math.Clamp(_v.y, -_half.y, _half.y), Math.Clamp(_v.z, -_half.z, _half.z));

        /// <summary>
        /// Overlap treats the other volume as a sphere at its transform's position, giving a box
        /// the radius of its half diagonal (size (2,2,2) gives about 1.73), and neither volume
        /// scales with its transform, unlike Unity's exact, scaled shape tests.
        /// </summary>
        internal bool Overlaps(Collider _other)
        {
            float otherRadius = _other.IsBox ? (_other.box / 2f).magnitude : _other.sphere;
            return Contains(_other.transform.position, otherRadius);
        }

        /// <summary>Distance along the ray to the volume grown by _radius, or -1.</summary>
        internal float Cast(Vector3 _origin, Vector3 _direction, float _radius)
        {
            var inverse = Quaternion.Inverse(transform.rotation);
            var o = inverse * (_origin - transform.position);
            var d = inverse * _direction;
            if (!IsBox)
            {
                float r = sphere + _radius;
                float b = Vector3.Dot(o, d);
                float c = o.sqrMagnitude - r * r;
                float disc = b * b - c;
                return disc < 0 ? -1f : -b - (float)Math.Sqrt(disc);
            }
            var half = box / 2f + Vector3.one * _radius;
            float near = float.MinValue, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (Math.Abs(os[i]) > hs[i])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > far ? -1f : near;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius
        {
            get => sphere;
            set => sphere = value;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size
        {
            get => box;
            set => box = value;
        }
    }

    /// <summary>Takes a sphere or a box volume, set through the host.</summary>
    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        public Vector3 velocity;

        /// <summary>
        /// The move happens at once here, whereas Unity applies MovePosition during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 _position) => transform.position = _position;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 _origin, Vector3 _direction, out RaycastHit _hit, float _maxDistance, int _layerMask)
            => SphereCast(_origin, 0f, _direction, out _hit, _maxDistance, _layerMask);

        public static bool SphereCast(Vector3 _origin, float _radius, Vector3 _direction, out RaycastHit _hit, float _maxDistance, int _layerMask)
        {
            _hit = default;
            var direction = _direction.normalized;
            float best = float.MaxValue;
            if (direction.sqrMagnitude == 0f)
            {
                return false;
            }
            foreach (var collider in Live().Where(c => (_layerMask & (1 << c.gameObject.layer)) != 0 && !c.Contains(_origin)))
            {
                float t = collider.Cast(_origin, direction, _radius);
                if (t >= 0f && t <= _maxDistance && t < best)
                {
                    best = t;
                    _hit = new RaycastHit { point = _origin + direction * t, distance = t, collider = collider };
                }
            }
            return best < float.MaxValue;
        }

        static List<Collider> Live() => Engine.Active<Collider>().Where(c => c.enabled).ToList();

        /// <summary>One physics step: Enter, Stay and Exit for triggers, Enter for collisions.</summary>
        internal static void Simulate()
        {
            var colliders = Live().Select(c => (collider: c, body: c.attachedRigidbody)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, bodyA) = colliders[i];
                    var (b, bodyB) = colliders[j];
                    if ((bodyA is null && bodyB is null) || ReferenceEquals(bodyA, bodyB) || (a.isTrigger && b.isTrigger) || !a.Overlaps(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool entered = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        Notify(a, b, entered ? "OnTriggerEnter" : "OnTriggerStay");
                    }
                    else if (entered)
                    {
                        Notify(a, b, "OnCollisionEnter");
                    }
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Notify(a, b, "OnTriggerExit");
            }
            touching = now;
        }

        internal static void Reset() => touching.Clear();

        static void Notify(Collider _a, Collider _b, string _message)
        {
            Deliver(_a, _b, _message);
            Deliver(_b, _a, _message);
        }

        static void Deliver(Collider _to, Collider _other, string _message)
        {
            if (_to == null || _to.destroyed)
            {
                return;
            }
            object argument = _other;
            if (_message == "OnCollisionEnter")
            {
                var body = _other.attachedRigidbody;
                argument = new Collision { collider = _other, transform = body != null ? body.transform : _other.transform };
            }
            var receivers = _to.gameObject.components.OfType<MonoBehaviour>().ToList();
            var rigidbody = _to.attachedRigidbody;
            if (rigidbody != null && rigidbody.gameObject != _to.gameObject)
            {
                receivers.AddRange(rigidbody.gameObject.components.OfType<MonoBehaviour>());
            }
            foreach (var receiver in receivers)
            {
                Engine.Send(receiver, _message, argument);
            }
        }
    }
}
