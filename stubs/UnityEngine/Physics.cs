// Stand-in for the game engine's physics: sphere colliders, rigidbodies integrated each frame,
// raycasts, overlap queries and collision/trigger callbacks, with no contact response.
// Not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        bool sleeping;
        Vector3 force, acceleration;

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

        public void AddForce(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f; break;
                case ForceMode.Acceleration: acceleration += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                case ForceMode.VelocityChange: velocity += f; break;
            }
        }

        /// <summary>
        /// The position is ignored, so no torque results, where Unity also spins the body when the
        /// point is off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 f, Vector3 position) { AddForce(f); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0 && distance >= explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
            // The direction is taken as if the explosion were upwardsModifier below its centre.
            Vector3 lifted = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            AddForce(lifted.normalized * explosionForce * falloff);
        }

        public bool IsSleeping() { return sleeping; }
        /// <summary>
        /// Only sets the flag IsSleeping reads; Integrate still moves the body, where Unity leaves
        /// a sleeping body still until something wakes it.
        /// </summary>
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                // No gravity is added, where Unity pulls each non-kinematic body that has
                // useGravity set, and angular velocity is damped but never turns the transform.
                velocity += (force / mass + acceleration) * dt;
                velocity *= Mathf.Clamp01(1 - drag * dt);
                angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
                transform.position += velocity * dt;
            }
            force = acceleration = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.rigidbody is Rigidbody rb) return rb;
                return null;
            }
        }

        public new Rigidbody rigidbody { get { return attachedRigidbody; } }

        internal virtual float WorldRadius { get { return 0; } }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Vector3 c = transform.position;
            float r = WorldRadius;
            return new Vector3(Mathf.Clamp(position.x, c.x - r, c.x + r), Mathf.Clamp(position.y, c.y - r, c.y + r), Mathf.Clamp(position.z, c.z - r, c.z + r));
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform;
        public Rigidbody rigidbody;
        public Collider collider;
        public Vector3 relativeVelocity;
        public Vector3 impactForceSum;
    }

    public static class Physics
    {
        public static int solverIterationCount { get { return Scene.S.solverIterations; } set { Scene.S.solverIterations = value; } }

        static List<Collider> Colliders()
        {
            return Scene.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0) return false;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                Vector3 oc = origin - c.transform.position;
                float r = c.WorldRadius, b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
                if (cc <= 0) continue;
                float disc = b * b - cc;
                if (disc < 0) continue;
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0 || t > best) continue;
                best = t;
                found = true;
                Vector3 point = origin + d * t;
                hitInfo = new RaycastHit { point = point, distance = t, collider = c, normal = (point - c.transform.position).normalized };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.WorldRadius).ToArray();
        }

        static (int, int) Pair(Collider a, Collider b) { return a.id < b.id ? (a.id, b.id) : (b.id, a.id); }

        public static void IgnoreCollision(Collider collider1, Collider collider2) { Scene.S.ignored.Add(Pair(collider1, collider2)); }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Scene.Live())
                foreach (Rigidbody rb in go.components.OfType<Rigidbody>()) rb.Integrate(dt);
            List<Collider> all = Colliders();
            HashSet<(int, int)> touching = new HashSet<(int, int)>(), triggering = new HashSet<(int, int)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    (int, int) pair = Pair(a, b);
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (Scene.S.ignored.Contains(pair) || (ra != null && ra == rb)) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.WorldRadius + b.WorldRadius) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (ra == null && rb == null) continue;
                        triggering.Add(pair);
                        // A pair that stays inside gets no further call and one that parts gets
                        // none, where Unity sends OnTriggerStay and OnTriggerExit.
                        if (Scene.S.triggering.Contains(pair)) continue;
                        Notify(a, "OnTriggerEnter", b);
                        Notify(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        if (!(ra && !ra.isKinematic) && !(rb && !rb.isKinematic)) continue;
                        touching.Add(pair);
                        // Pairs that separate get no OnCollisionExit here, unlike Unity.
                        string method = Scene.S.touching.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter";
                        Notify(a, method, Contact(a, b));
                        Notify(b, method, Contact(b, a));
                    }
                }
            Scene.S.touching = touching;
            Scene.S.triggering = triggering;
        }

        static Collision Contact(Collider self, Collider other)
        {
            Rigidbody mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
            Vector3 relative = (theirs ? theirs.velocity : Vector3.zero) - (mine ? mine.velocity : Vector3.zero);
            float m1 = mine && !mine.isKinematic ? mine.mass : float.PositiveInfinity;
            float m2 = theirs && !theirs.isKinematic ? theirs.mass : float.PositiveInfinity;
            float reduced = float.IsInfinity(m1) ? m2 : float.IsInfinity(m2) ? m1 : m1 * m2 / (m1 + m2);
            return new Collision
            {
                gameObject = other.gameObject, transform = other.transform, rigidbody = theirs, collider = other,
                relativeVelocity = relative, impactForceSum = relative * reduced
            };
        }

        static void Notify(Collider c, string method, object argument)
        {
            if (!c) return;
            Messages.Deliver(c.gameObject, method, argument, true);
            Rigidbody rb = c.attachedRigidbody;
            if (rb && rb.gameObject != c.gameObject) Messages.Deliver(rb.gameObject, method, argument, true);
        }
    }
}
