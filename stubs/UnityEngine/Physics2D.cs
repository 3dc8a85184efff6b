// Stand-in for the Unity engine, written from what src/ calls: plain 2D physics with box overlaps and no
// collision response.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        // Mass 1.
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D { }

    // Treated as a box of its size.
    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;   // the other object
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D rb in new List<Rigidbody2D>(Engine.Live<Rigidbody2D>()))
                if (rb.bodyType != RigidbodyType2D.Static)
                    rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);

            var cols = new List<Collider2D>();
            foreach (Collider2D c in Engine.Live<Collider2D>())
                if (c.enabled) cols.Add(c);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var events = new List<(Collider2D, Collider2D, bool)>();   // pair, and whether it is new
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    if (Engine.LayersIgnored(a.gameObject.layer, b.gameObject.layer)) continue;
                    now.Add((a, b));
                    bool old = contacts.Contains((a, b)) || contacts.Contains((b, a));
                    // A trigger pair sends a message only on its first overlapping step, and
                    // ending a contact sends nothing; Unity also sends OnTriggerStay2D,
                    // OnTriggerExit2D and OnCollisionExit2D.
                    if (!old || !a.isTrigger && !b.isTrigger) events.Add((a, b, !old));
                }
            contacts = now;

            foreach (var (a, b, isNew) in events)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, b, "OnTriggerEnter2D", b);
                    Send(b, a, "OnTriggerEnter2D", a);
                }
                else
                {
                    string msg = isNew ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                    Send(a, b, msg, Hit(b));
                    Send(b, a, msg, Hit(a));
                }
            }
        }

        // Skips objects that an earlier message of this step turned off.
        static void Send(Collider2D to, Collider2D other, string msg, object arg)
        {
            if (to != null && other != null && to.gameObject.activeInHierarchy)
                Engine.Send(to.gameObject, msg, arg);
        }

        static Collision2D Hit(Collider2D other) =>
            new Collision2D { gameObject = other.gameObject };

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 pa = (Vector2)a.transform.position + a.offset, pb = (Vector2)b.transform.position + b.offset;
            // Boxes stay axis-aligned and ignore the transform's rotation and scale, while Unity
            // turns and scales collider shapes with the transform; boxes whose edges only touch do
            // not count as overlapping.
            return Mathf.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Mathf.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
        }
    }
}
