// Stand-in for the Unity engine's physics (UnityEngine), kept plain: bodies move under gravity,
// boxes are axis-aligned, a body stops on a solid box it moves into, and contacts and trigger
// entries are reported once each, as OnCollisionEnter and OnTriggerEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>In radians a second, about world axes.</summary>
        public Vector3 angularVelocity;
        public RigidbodyConstraints constraints;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Velocity changes at once, on kinematic bodies too, and Force mode is scaled by
            // Time.deltaTime. Unity ignores forces on a kinematic body and applies Force over the
            // next physics step using Time.fixedDeltaTime.
            velocity = velocity + force / mass * (mode == ForceMode.Force ? Time.deltaTime : 1);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Min() { return transform.TransformPoint(center) - Extents(); }
        internal Vector3 Max() { return transform.TransformPoint(center) + Extents(); }

        Vector3 Extents()
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2;
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        /// <summary>
        /// This is always the collider's own Transform, while Unity returns the Transform of the
        /// attached Rigidbody when the hit collider has one.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            contacts.Clear();
            inside.Clear();
        }

        static List<BoxCollider> Boxes()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, float margin)
        {
            for (int i = 0; i < 3; i++)
                if (aMin[i] >= bMax[i] + margin || bMin[i] >= aMax[i] + margin) return false;
            return true;
        }

        /// <summary>One step of a frame's length for every body that has a box.</summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            List<BoxCollider> boxes = Boxes();
            var nowContacts = new HashSet<(Collider, Collider)>();
            var nowInside = new HashSet<(Collider, Collider)>();
            var events = new List<Action>();
            foreach (Rigidbody rb in boxes.Select(b => b.GetComponent<Rigidbody>()).Where(r => r != null).Distinct().ToList())
            {
                BoxCollider own = rb.GetComponent<BoxCollider>();
                Transform t = rb.transform;
                List<BoxCollider> solids = boxes.Where(b => !b.isTrigger && b.gameObject != rb.gameObject).ToList();
                if (!rb.isKinematic)
                {
                    if (rb.useGravity) rb.velocity = rb.velocity + gravity * dt;
                    for (int i = 0; i < 3; i++)
                    {
                        if (((int)rb.constraints & (2 << i)) != 0) rb.velocity[i] = 0;
                        if (((int)rb.constraints & (16 << i)) != 0) rb.angularVelocity[i] = 0;
                    }
                    float turn = rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                    if (turn > 0) t.rotation = Quaternion.AngleAxis(turn, rb.angularVelocity) * t.rotation;
                    for (int i = 0; i < 3; i++)
                    {
                        float step = rb.velocity[i] * dt;
                        if (step == 0) continue;
                        Vector3 p = t.position;
                        p[i] += step;
                        t.position = p;
                        foreach (BoxCollider b in solids)
                        {
                            if (!Overlap(own.Min(), own.Max(), b.Min(), b.Max(), 0)) continue;
                            // Back out to the face that was crossed, and stop along that axis.
                            p[i] += step > 0 ? b.Min()[i] - own.Max()[i] : b.Max()[i] - own.Min()[i];
                            t.position = p;
                            rb.velocity[i] = 0;
                        }
                    }
                    foreach (BoxCollider b in solids.Where(b => Overlap(own.Min(), own.Max(), b.Min(), b.Max(), 1e-3f)))
                    {
                        nowContacts.Add((own, b));
                        if (contacts.Contains((own, b))) continue;
                        events.Add(() => b.gameObject.Send("OnCollisionEnter", new Collision { gameObject = rb.gameObject }));
                        events.Add(() => rb.gameObject.Send("OnCollisionEnter", new Collision { gameObject = b.gameObject }));
                    }
                }
                foreach (BoxCollider b in boxes.Where(b => b.isTrigger && b.gameObject != rb.gameObject))
                {
                    if (!Overlap(own.Min(), own.Max(), b.Min(), b.Max(), 0)) continue;
                    nowInside.Add((own, b));
                    // The message goes only to the trigger's object, with the body's collider as
                    // its argument. Unity also sends OnTriggerEnter to the entering object,
                    // passing it the trigger's collider.
                    if (!inside.Contains((own, b))) events.Add(() => b.gameObject.Send("OnTriggerEnter", own));
                }
            }
            contacts = nowContacts;
            inside = nowInside;
            foreach (Action e in events) e();
        }

        /// <summary>Hits the nearest box along the ray, leaving out any box that holds the ray's start.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (BoxCollider b in Boxes())
            {
                Vector3 min = b.Min(), max = b.Max();
                if (Overlap(origin, origin, min, max, 0)) continue;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = b, distance = near };
            }
            return hitInfo.collider != null;
        }
    }
}
