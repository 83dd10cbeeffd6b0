// Stands in for Unity's 2D physics: Physics2D (gravity, Simulate), Rigidbody2D, Collider2D,
// BoxCollider2D, CircleCollider2D, PhysicsMaterial2D, Collision2D and ContactPoint2D.
// The least that lets a throw land: each step every simulated, non-kinematic body on an active object
// falls under gravity * gravityScale and moves its transform. Its circle (its CircleCollider2D, else
// its BoxCollider2D's smaller half extent) is tested against enabled colliders of other active objects
// (boxes of any object; circles of objects with no dynamic body). Rotation is ignored; sizes use the
// lossy scale. On first touch OnTriggerEnter2D (either is a trigger) or OnCollisionEnter2D goes to
// both objects; a solid touch pushes the body out and reflects its normal velocity by the bounciness.
using System.Collections.Generic;

namespace UnityEngine {
    public class PhysicsMaterial2D : Object {
        public float bounciness;
        public float friction = 0.4f;

        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;

        internal bool IsDynamic { get { return !isKinematic; } }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }

        internal Vector2 WorldCenter {
            get {
                var s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;

        internal Vector2 WorldHalfSize {
            get {
                var s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f;
            }
        }
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;

        internal float WorldRadius {
            get {
                var s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }

    public struct ContactPoint2D {
        /// The other collider's surface normal, pointing toward the receiver.
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D {
        /// The other object's collider.
        public Collider2D collider { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public static class Physics2D {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        const float Touching = 1e-3f;

        /// An unordered pair of colliders in contact.
        struct Pair {
            public Collider2D a, b;
            public override bool Equals(object o) {
                var p = (Pair)o;
                return (ReferenceEquals(a, p.a) && ReferenceEquals(b, p.b)) || (ReferenceEquals(a, p.b) && ReferenceEquals(b, p.a));
            }
            public override int GetHashCode() {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
            }
        }

        static HashSet<Pair> s_Touching = new HashSet<Pair>();

        public static void Simulate(float step) {
            var touching = new HashSet<Pair>();
            var colliders = Object.FindObjectsOfType<Collider2D>();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) {
                if (body == null || !body.IsDynamic || !body.gameObject.activeInHierarchy) {
                    continue;
                }
                body.velocity += gravity * body.gravityScale * step;
                Collider2D own = body.GetComponent<CircleCollider2D>();
                if (own == null) {
                    own = body.GetComponent<BoxCollider2D>();
                }
                // Sub-steps keep a fast body from passing through a thin box.
                float r = own == null ? 0f : own is CircleCollider2D ? ((CircleCollider2D)own).WorldRadius
                    : Mathf.Min(((BoxCollider2D)own).WorldHalfSize.x, ((BoxCollider2D)own).WorldHalfSize.y);
                int n = r > 0 ? Mathf.Clamp(Mathf.CeilToInt((body.velocity * step).magnitude / (r * 0.5f)), 1, 64) : 1;
                for (int i = 0; i < n; i++) {
                    body.transform.position += (Vector3)(body.velocity * (step / n));
                    if (own == null || !own.isActiveAndEnabled) {
                        continue;
                    }
                    foreach (var other in colliders) {
                        if (other == null || other.gameObject == body.gameObject || !other.isActiveAndEnabled) {
                            continue;
                        }
                        if (other is CircleCollider2D && other.attachedRigidbody != null && other.attachedRigidbody.IsDynamic) {
                            continue;
                        }
                        Vector2 normal;
                        float depth;
                        if (!Touch(own.WorldCenter, r, other, out normal, out depth)) {
                            continue;
                        }
                        var pair = new Pair { a = own, b = other };
                        bool trigger = own.isTrigger || other.isTrigger;
                        if (!trigger) {
                            body.transform.position += (Vector3)(normal * depth);
                            float vn = Vector2.Dot(body.velocity, normal);
                            if (vn < 0) {
                                float e = Mathf.Max(Bounciness(own), Bounciness(other));
                                body.velocity -= normal * ((1f + e) * vn);
                            }
                        }
                        if (touching.Add(pair) && !s_Touching.Contains(pair)) {
                            if (trigger) {
                                body.gameObject.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);
                                other.gameObject.SendMessage("OnTriggerEnter2D", own, SendMessageOptions.DontRequireReceiver);
                            } else {
                                body.gameObject.SendMessage("OnCollisionEnter2D", MakeCollision(other, own, normal), SendMessageOptions.DontRequireReceiver);
                                other.gameObject.SendMessage("OnCollisionEnter2D", MakeCollision(own, other, -normal), SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        if (body == null || !body.gameObject.activeInHierarchy || !own.isActiveAndEnabled) {
                            break;
                        }
                    }
                    if (body == null || !body.gameObject.activeInHierarchy) {
                        break;
                    }
                }
            }
            s_Touching = touching;
        }

        static float Bounciness(Collider2D c) {
            return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0f;
        }

        static Collision2D MakeCollision(Collider2D other, Collider2D own, Vector2 normal) {
            var contact = new ContactPoint2D { normal = normal };
            return new Collision2D { collider = other, contacts = new ContactPoint2D[] { contact } };
        }

        /// Whether a circle (centre c, radius r) touches other; normal points from other toward c,
        /// depth is how far the circle must move along it to just touch.
        static bool Touch(Vector2 c, float r, Collider2D other, out Vector2 normal, out float depth) {
            var oc = other.WorldCenter;
            var d = c - oc;
            normal = Vector2.up;
            depth = 0f;
            var box = other as BoxCollider2D;
            if (box != null) {
                var h = box.WorldHalfSize;
                var q = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
                if (q == d) {
                    // Centre inside the box: out through the nearest side.
                    float px = h.x - Mathf.Abs(d.x), py = h.y - Mathf.Abs(d.y);
                    if (px < py) {
                        normal = new Vector2(Mathf.Sign(d.x), 0);
                        q.x = Mathf.Sign(d.x) * h.x;
                        depth = px + r;
                    } else {
                        normal = new Vector2(0, Mathf.Sign(d.y));
                        q.y = Mathf.Sign(d.y) * h.y;
                        depth = py + r;
                    }
                } else {
                    float dist = (d - q).magnitude;
                    if (dist > r + Touching) {
                        return false;
                    }
                    normal = (d - q) / dist;
                    depth = Mathf.Max(0f, r - dist);
                }
                return true;
            }
            var circle = other as CircleCollider2D;
            if (circle == null) {
                return false;
            }
            float or = circle.WorldRadius, len = d.magnitude;
            if (len > r + or + Touching) {
                return false;
            }
            if (len > 0) {
                normal = d / len;
            }
            depth = Mathf.Max(0f, r + or - len);
            return true;
        }
    }
}
