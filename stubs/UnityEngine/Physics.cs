/* Stands in for Unity's colliders and CharacterController. Physics is not rebuilt: contact comes
   only from axis-aligned box overlaps of the colliders that exist, checked at each fixed step (a
   CharacterController moving down stops on the solid box it lands on);
   when two start to overlap and one is a trigger or a CharacterController, both objects' scripts
   get OnTriggerEnter (and OnTriggerExit when they part), as Unity would send them. */
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public abstract class Collider : Component
    {
        private bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set { enabledField = value; }
        }

        public bool isTrigger { get; set; }

        /// <summary>
        /// The size ignores rotation: a box turned 45 degrees about y keeps its scaled local size
        /// here, whereas Unity's bounds grow to enclose the turned box. A disabled collider or an
        /// inactive object still gets full bounds here, where Unity gives empty ones.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                s = new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z));
                return new Bounds(transform.TransformPoint(LocalCenter), Vector3.Scale(LocalSize, s));
            }
        }

        internal abstract Vector3 LocalCenter { get; }

        internal abstract Vector3 LocalSize { get; }

        internal bool Live
        {
            get { return !destroyed && enabledField && gameObjectField.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalSize
        {
            get { return size; }
        }
    }

    public class SphereCollider : Collider
    {
        internal Vector3 center;

        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalSize
        {
            // Each axis takes its own scale, so a scale of (2, 1, 1) gives a 2 x 1 x 1 box here,
            // whereas Unity scales a sphere's radius by the largest axis and would give 2 x 2 x 2.
            get { return Vector3.one * (radius * 2f); }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        internal float radius = 0.5f;
        internal float height = 2f;
        private Vector3 lastVelocity;
        private bool grounded;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalSize
        {
            get { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); }
        }

        public bool isGrounded
        {
            get { return grounded; }
        }

        public Vector3 velocity
        {
            get { return lastVelocity; }
        }

        /* Moves by the motion as given, except that a move down stops on the top of a solid box
           that the controller's bottom passes through (the ground it lands on); grounded when a
           solid collider's box touches the strip just below the controller. */
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            float startBottom = bounds.min.y;
            transform.position += motion;
            Bounds b = bounds;
            List<Collider> solid = Physics.Colliders().FindAll(c => !c.isTrigger && !(c is CharacterController) && !Physics.SameBody(this, c));
            foreach (Collider c in solid)
            {
                Bounds cb = c.bounds;
                if (motion.y < 0f && startBottom >= cb.max.y && b.min.y < cb.max.y
                    && b.min.x <= cb.max.x && b.max.x >= cb.min.x && b.min.z <= cb.max.z && b.max.z >= cb.min.z)
                {
                    transform.position += new Vector3(0f, cb.max.y - b.min.y, 0f);
                    b = bounds;
                }
            }
            Bounds below = new Bounds(new Vector3(b.center.x, b.min.y - 0.05f, b.center.z), new Vector3(b.size.x, 0.1f, b.size.z));
            grounded = solid.Exists(c => c.bounds.Intersects(below));
            lastVelocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            // Only Below or None comes back here. Unity also reports Sides and Above when the
            // controller meets something beside or above it.
            return grounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    internal static class Physics
    {
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider col && col.Live)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        /* Colliders on one object, or on an object and its descendant, move as one body. */
        internal static bool SameBody(Collider a, Collider b)
        {
            Transform ta = a.transform, tb = b.transform;
            for (Transform t = ta; t != null; t = t.parentField)
            {
                if (t == tb)
                {
                    return true;
                }
            }
            for (Transform t = tb; t != null; t = t.parentField)
            {
                if (t == ta)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Step()
        {
            List<Collider> all = Colliders();
            List<KeyValuePair<Collider, Bounds>> boxes = new List<KeyValuePair<Collider, Bounds>>();
            foreach (Collider c in all)
            {
                boxes.Add(new KeyValuePair<Collider, Bounds>(c, c.bounds));
            }
            boxes.Sort((p, q) => p.Value.min.x.CompareTo(q.Value.min.x));
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                Collider a = boxes[i].Key;
                Bounds ba = boxes[i].Value;
                for (int j = i + 1; j < boxes.Count && boxes[j].Value.min.x <= ba.max.x; j++)
                {
                    Collider b = boxes[j].Key;
                    // A CharacterController overlapping a solid collider also counts, so both
                    // objects get OnTriggerEnter here. Unity sends trigger messages only when one
                    // side is a trigger, and only when one side has a Rigidbody or a
                    // CharacterController.
                    bool sensing = a.isTrigger || b.isTrigger || a is CharacterController || b is CharacterController;
                    if (sensing && ba.Intersects(boxes[j].Value) && !SameBody(a, b))
                    {
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                    }
                }
            }
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) pair in now)
            {
                if (!touching.Contains(pair))
                {
                    entered.Add(pair);
                }
            }
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) pair in touching)
            {
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live)
                {
                    exited.Add(pair);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider a, Collider b) in entered)
            {
                Send(a, b, true);
                Send(b, a, true);
            }
            foreach ((Collider a, Collider b) in exited)
            {
                Send(a, b, false);
                Send(b, a, false);
            }
        }

        private static void Send(Collider self, Collider other, bool enter)
        {
            if (!self.Live || !other.Live)
            {
                return;
            }
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Messages.Call(mb, enter ? mb.messages.OnTriggerEnter : mb.messages.OnTriggerExit, other);
                }
            }
        }
    }
}
