// Stand-in for the Unity engine: plain 2D physics. Circles overlap, bodies move by their velocity,
// and overlapping pairs send the trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual float WorldRadius
        {
            get { return 0; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Velocity changes at once and no mass divides the force, unlike Unity, where AddForce
            // is divided by the body's mass and acts at the next physics step.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(transform.rotation * (Vector3)relativeForce, mode);
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The overlapping pairs of the last step, each with whether it is a trigger pair.
        /// </summary>
        internal static readonly Dictionary<KeyValuePair<Collider2D, Collider2D>, bool> contacts = new Dictionary<KeyValuePair<Collider2D, Collider2D>, bool>();

        static bool Overlap(Collider2D a, Vector2 centre, float radius)
        {
            return Vector2.Distance(a.transform.position, centre) < a.WorldRadius + radius;
        }

        static List<Collider2D> Colliders()
        {
            return Engine.FindAll<Collider2D>().Where(c => c.enabled).ToList();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Colliders().FirstOrDefault(c => ((1 << c.gameObject.layer) & layerMask) != 0 && Overlap(c, point, radius));
        }

        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.FindAll<Rigidbody2D>().ToList())
            {
                // Kinematic bodies stay put here, unlike Unity, where a kinematic Rigidbody2D
                // still moves by its velocity.
                if (!body.isKinematic)
                {
                    body.transform.position += (Vector3)(body.velocity * deltaTime);
                }
            }

            List<Collider2D> colliders = Colliders();
            HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Any two enabled colliders are paired, even with no Rigidbody2D, and
                    // overlapping solid colliders are never pushed apart. Unity needs a
                    // Rigidbody2D for contacts and separates non-trigger colliders.
                    if (Overlap(colliders[i], colliders[j].transform.position, colliders[j].WorldRadius))
                    {
                        touching.Add(new KeyValuePair<Collider2D, Collider2D>(colliders[i], colliders[j]));
                    }
                }
            }

            foreach (KeyValuePair<Collider2D, Collider2D> pair in contacts.Keys.ToList())
            {
                if (!touching.Contains(pair))
                {
                    bool trigger = contacts[pair];
                    contacts.Remove(pair);
                    Notify(pair.Key, pair.Value, trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", trigger);
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in touching)
            {
                if (!contacts.ContainsKey(pair) && !pair.Key.destroyed && !pair.Value.destroyed)
                {
                    bool trigger = pair.Key.isTrigger || pair.Value.isTrigger;
                    contacts[pair] = trigger;
                    Notify(pair.Key, pair.Value, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger);
                }
            }
        }

        /// <summary>
        /// Sends the message to every MonoBehaviour on both objects, disabled ones too. A
        /// collision's one contact lies on the first circle's edge, towards the second.
        /// </summary>
        static void Notify(Collider2D a, Collider2D b, string message, bool trigger)
        {
            Vector3 from = a.transform.position;
            Vector3 towards = b.transform.position - from;
            ContactPoint2D contact = new ContactPoint2D { point = from + (towards.magnitude > 0 ? towards * (a.WorldRadius / towards.magnitude) : Vector3.zero) };
            Send(a, b, message, trigger, contact);
            Send(b, a, message, trigger, contact);
        }

        static void Send(Collider2D self, Collider2D other, string message, bool trigger, ContactPoint2D contact)
        {
            if (self.destroyed)
            {
                return;
            }
            object argument = trigger ? (object)other : new Collision2D { collider = other, contacts = new[] { contact } };
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, message, argument);
            }
        }
    }
}
