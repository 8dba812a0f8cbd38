// Stand-in for the game engine's physics (not the engine itself): world axis-aligned boxes, no
// rotation, no collision response, no gravity. Queries skip triggers; see README.md.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal abstract void Box(out Vector3 min, out Vector3 max);
    }

    //------------------------------------------------------------------------------
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 middle = transform.position + Vector3.Scale(center, scale);
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
            min = middle - half;
            max = middle + half;
        }
    }

    //------------------------------------------------------------------------------
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;

        /// <summary>
        /// A force applied over one physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Physics.step;
        /// <summary>
        /// Both overloads change velocity at once, even on a kinematic body, whereas Unity ignores
        /// forces on kinematic bodies and applies forces at the next physics step.
        /// </summary>
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));

        /// <summary>
        /// Pushes away from the centre, weaker with distance and nothing past the radius.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude <= explosionRadius)
            {
                AddForce(away.normalized * explosionForce * (1 - away.magnitude / explosionRadius));
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    //------------------------------------------------------------------------------
    public static class Physics
    {
        internal const float step = 0.02f;
        static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Live() => Engine.Live<Collider>().Where(c => c.enabled);
        static IEnumerable<Collider> Solid(int layerMask) => Live().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0);

        //------------------------------------------------------------------------------
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, -1);

        /// <summary>
        /// The nearest box along the ray, skipping boxes the ray starts inside.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (var collider in Solid(layerMask))
            {
                collider.Box(out Vector3 min, out Vector3 max);
                float enter = 0, exit = nearest;
                int axis = -1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Mathf.Abs(d) < 1e-8f)
                    {
                        enter = o < min[i] || o > max[i] ? float.MaxValue : enter;
                        continue;
                    }
                    float near = ((d > 0 ? min[i] : max[i]) - o) / d, far = ((d > 0 ? max[i] : min[i]) - o) / d;
                    if (near > enter)
                    {
                        enter = near;
                        axis = i;
                    }
                    exit = Mathf.Min(exit, far);
                }
                if (axis >= 0 && enter <= exit)
                {
                    nearest = enter;
                    var normal = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0);
                    hitInfo = new RaycastHit { point = ray.GetPoint(enter), normal = ray.direction[axis] > 0 ? -normal : normal, distance = enter, collider = collider };
                }
            }
            return hitInfo.collider != null;
        }

        //------------------------------------------------------------------------------
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Solid(layerMask).Where(c =>
            {
                c.Box(out Vector3 min, out Vector3 max);
                var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// Moves the free bodies, then sends the trigger and collision messages of the boxes that
        /// touch.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.Live<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.transform.position += body.velocity * deltaTime;
            }
            var colliders = Live().ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) || !Overlap(a, b))
                    {
                        continue;
                    }
                    bool touched = _touching.Contains((a, b));
                    touching.Add((a, b));
                    // Trigger messages go out for any overlapping pair here, even with no
                    // Rigidbody on either side, whereas Unity sends them only when at least one of
                    // the two has a Rigidbody.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Notify(a, b, touched ? "OnTriggerStay" : "OnTriggerEnter");
                    }
                    else if (!touched && (Free(a) || Free(b)))
                    {
                        // Only OnCollisionEnter is sent for solid pairs; Unity also sends
                        // OnCollisionStay and OnCollisionExit.
                        Notify(a, b, "OnCollisionEnter");
                    }
                }
            }
            foreach (var (a, b) in _touching.Where(p => !touching.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Notify(a, b, "OnTriggerExit");
            }
            _touching = touching;
        }

        internal static void Reset() => _touching.Clear();

        static bool Free(Collider c) => c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic;

        static bool Overlap(Collider a, Collider b)
        {
            a.Box(out Vector3 aMin, out Vector3 aMax);
            b.Box(out Vector3 bMin, out Vector3 bMax);
            return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;
        }

        /// <summary>
        /// As in the engine, trigger and collision messages reach disabled behaviours too.
        /// </summary>
        static void Notify(Collider a, Collider b, string message)
        {
            Engine.SendTo(a.gameObject, false, message, b);
            Engine.SendTo(b.gameObject, false, message, a);
        }
    }
}
