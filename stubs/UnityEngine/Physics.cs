// Stand-in for Unity's physics (colliders, Rigidbody, CharacterController, OverlapSphere): no engine, only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // World-space box; rotation is ignored.
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb) return rb;
                }
                return null;
            }
        }

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        internal Bounds Box(Vector3 center, Vector3 size)
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.position + Vector3.Scale(center, s), Abs(Vector3.Scale(size, s)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        public override Bounds bounds => Box(center, size);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                float d = 2f * radius * Math.Max(s.x, Math.Max(s.y, s.z));
                return new Bounds(transform.position + Vector3.Scale(center, transform.lossyScale), new Vector3(d, d, d));
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Vector3 normal;
        public Vector3 moveDirection;
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center;
        public bool isGrounded { get; private set; }

        /// <summary>
        /// An upright box twice the radius wide and height tall stands for the controller here,
        /// while Unity's controller is a capsule with rounded ends.
        /// </summary>
        public override Bounds bounds => Box(center, new Vector3(2f * radius, height, 2f * radius));

        static float Get(Vector3 v, int a) => a == 0 ? v.x : a == 1 ? v.y : v.z;
        static Vector3 Axis(int a, float f) => new Vector3(a == 0 ? f : 0f, a == 1 ? f : 0f, a == 2 ? f : 0f);

        // Moves x, then y, then z, stopping each axis at the face of any solid BoxCollider in the way.
        public CollisionFlags Move(Vector3 motion)
        {
            // Unlike Unity's Move, nothing slides, steps up or follows slopes here: there is no
            // skin width, step offset or slope limit, and sphere colliders never block.
            const float eps = 1e-4f;
            CollisionFlags flags = CollisionFlags.None;
            isGrounded = false;
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (Collider c in World.Colliders())
                if (c is BoxCollider b && !b.isTrigger && b.gameObject != gameObject) boxes.Add(b);
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
            for (int a = 0; a < 3; a++)
            {
                float d = Get(motion, a);
                if (d == 0f) continue;
                float sign = Math.Sign(d), reach = Math.Abs(d), best = reach;
                Bounds me = bounds;
                List<BoxCollider> touched = new List<BoxCollider>();
                foreach (BoxCollider b in boxes)
                {
                    Bounds o = b.bounds;
                    bool across = true;
                    for (int k = 0; k < 3; k++)
                        if (k != a && !(Get(me.min, k) < Get(o.max, k) - eps && Get(me.max, k) > Get(o.min, k) + eps)) across = false;
                    if (!across) continue;
                    float gap = sign > 0 ? Get(o.min, a) - Get(me.max, a) : Get(me.min, a) - Get(o.max, a);
                    if (gap < -eps || gap > reach) continue;
                    gap = Math.Max(gap, 0f);
                    if (gap < best - eps) { best = gap; touched.Clear(); }
                    if (gap <= best + eps) touched.Add(b);
                }
                transform.position += Axis(a, sign * best);
                foreach (BoxCollider b in touched)
                {
                    hits.Add(new ControllerColliderHit { controller = this, collider = b, normal = Axis(a, -sign), moveDirection = motion.normalized });
                    if (a != 1) flags |= CollisionFlags.Sides;
                    else if (sign > 0) flags |= CollisionFlags.Above;
                    else { flags |= CollisionFlags.Below; isGrounded = true; }
                }
            }
            foreach (ControllerColliderHit h in hits)
                gameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
            return flags;
        }
    }

    /// <summary>
    /// OverlapSphere tests each collider's axis-aligned bounds box, not its real shape as Unity
    /// does, and takes no layer mask.
    /// </summary>
    public static class Physics
    {
        // Active, enabled colliders in the scene whose bounds come within the radius.
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            World.Colliders().FindAll(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
    }
}
