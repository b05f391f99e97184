// Stand-in for Unity's physics, plain: a Rigidbody moves by its velocity, less drag; colliders are
// boxes at the transform's position and scale, and a new overlap sends OnTriggerEnter (either one a
// trigger) or OnCollisionEnter to both objects, 2D colliders OnTriggerEnter2D among themselves.
// Colliders under one root (one prefab copy) are not tested against each other. No pushing, no gravity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float drag, angularDrag, mass = 1;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 p) => position = p;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material;
        public Vector3 size = Vector3.one;
        internal Vector3 seenAt, seenScale;
        internal bool seen;

        internal bool Overlaps(Collider o)
        {
            Vector3 d = transform.position - o.transform.position;
            Vector3 a = Half(), b = o.Half();
            return Mathf.Abs(d.x) < a.x + b.x && Mathf.Abs(d.y) < a.y + b.y && (this is Collider2D || Mathf.Abs(d.z) < a.z + b.z);
        }

        Vector3 Half() => new Vector3(Mathf.Abs(size.x * transform.localScale.x), Mathf.Abs(size.y * transform.localScale.y), Mathf.Abs(size.z * transform.localScale.z)) / 2;
    }

    public class BoxCollider : Collider { }
    public class Collider2D : Collider { }
    public class BoxCollider2D : Collider2D { }
    public class PhysicMaterial : Object { }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Any two overlapping colliders get enter messages here, even if neither has a Rigidbody,
        /// which Unity requires. Only entry is reported, never OnCollisionStay, OnCollisionExit or
        /// OnTriggerExit. An overlap that ends merely drops its pair from touching.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Component> live = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            foreach (Rigidbody r in live.OfType<Rigidbody>())
            {
                r.velocity *= Mathf.Max(0, 1 - r.drag * dt);
                r.angularVelocity *= Mathf.Max(0, 1 - r.angularDrag * dt);
                if (r.velocity != Vector3.zero)
                    r.position += r.velocity * dt;
                r.transform.localEulerAngles += r.angularVelocity * Mathf.Rad2Deg * dt;
            }
            Collider[] colliders = live.OfType<Collider>().ToArray();
            touching.RemoveWhere(p => !p.Item1 || !p.Item2 || !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2) || !p.Item1.Overlaps(p.Item2));
            foreach (Collider a in colliders)
            {
                if (a.seen && a.seenAt == a.transform.position && a.seenScale == a.transform.localScale)
                    continue;
                a.seen = true;
                a.seenAt = a.transform.position;
                a.seenScale = a.transform.localScale;
                foreach (Collider b in colliders)
                {
                    if (b == a || a is Collider2D != b is Collider2D || Root(a) == Root(b) || !a || !b)
                        continue;
                    var pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (!a.Overlaps(b) || !touching.Add(pair))
                        continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            }
        }

        static void Enter(Collider self, Collider other)
        {
            string message = self is Collider2D ? "OnTriggerEnter2D" : self.isTrigger || other.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
            self.gameObject.SendMessage(message, message == "OnCollisionEnter" ? new Collision { collider = other } : (object)other);
        }

        static Transform Root(Collider c)
        {
            Transform t = c.transform;
            while (t.parent != null && !t.gameObject.isCopyRoot)
                t = t.parent;
            return t;
        }
    }
}
