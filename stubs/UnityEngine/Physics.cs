// Stand-in for Unity's engine (not Unity): colliders as world boxes, raycasts, contact messages, layers; Rigidbody only keeps its fields.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get => m_Enabled; set { m_Enabled = value; Engine.moves++; } }

        internal virtual Vector3 BoxCenter => Vector3.zero;
        internal virtual Vector3 BoxSize => Vector3.one;

        internal Rigidbody Body()
        {
            for (var t = transform; t is object; t = t.parent)
            {
                var r = t.GetComponent<Rigidbody>();
                if (r is object) return r;
            }
            return null;
        }

        // The axis-aligned world box around the (rotated, scaled) local box.
        internal void Box(out Vector3 min, out Vector3 max)
        {
            var t = transform;
            Vector3 h = Vector3.Scale(BoxSize, t.lossyScale) * 0.5f, c = t.TransformPoint(BoxCenter);
            Quaternion r = t.rotation;
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            float hx = Math.Abs(h.x), hy = Math.Abs(h.y), hz = Math.Abs(h.z);
            var e = new Vector3(Math.Abs(ax.x) * hx + Math.Abs(ay.x) * hy + Math.Abs(az.x) * hz,
                                Math.Abs(ax.y) * hx + Math.Abs(ay.y) * hy + Math.Abs(az.y) * hz,
                                Math.Abs(ax.z) * hx + Math.Abs(ay.z) * hy + Math.Abs(az.z) * hz);
            min = c - e;
            max = c + e;
        }
    }

    // Changes to a collider's box count as moves (the physics keeps the boxes until something moves).
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center, m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set { m_Center = value; Engine.moves++; } }
        public Vector3 size { get => m_Size; set { m_Size = value; Engine.moves++; } }
        internal override Vector3 BoxCenter => m_Center;
        internal override Vector3 BoxSize => m_Size;
    }

    // Boxed as its axis-aligned bounding box: 2 x radius across, height along the direction axis (0 x, 1 y, 2 z).
    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f, m_Height = 2f;
        [SerializeField] int m_Direction = 1;
        public Vector3 center { get => m_Center; set { m_Center = value; Engine.moves++; } }
        public float radius { get => m_Radius; set { m_Radius = value; Engine.moves++; } }
        public float height { get => m_Height; set { m_Height = value; Engine.moves++; } }
        public int direction { get => m_Direction; set { m_Direction = value; Engine.moves++; } }
        internal override Vector3 BoxCenter => m_Center;
        internal override Vector3 BoxSize
        {
            get
            {
                float d = 2 * m_Radius, l = Math.Max(m_Height, d);
                return new Vector3(m_Direction == 0 ? l : d, m_Direction == 1 ? l : d, m_Direction == 2 ? l : d);
            }
        }
    }

    public enum RigidbodyConstraints { None = 0 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1f, drag;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// AddForce and AddTorque do nothing, and no code here moves a body by its velocity,
        /// gravity or mass; in Unity the physics engine applies all of them.
        /// </summary>
        public void AddForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    // What one side of a contact learns about the other side.
    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public Transform transform;
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform;
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;
        /// <summary>
        /// Layer names are a fixed table here, where Unity reads them from the project's layer
        /// settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Cars", "PlayerCar", "Wreckage" };
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int value) => new LayerMask { m_Mask = value };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static HashSet<long> touching = new HashSet<long>();

        // The active, enabled colliders with their boxes and layer bits, rebuilt when objects come or go or anything moves.
        struct Entry { public Collider c; public int bit; public Vector3 lo, hi; }
        static Entry[] ready = new Entry[0];
        static int readyVersion = -1, readyMoves = -1;

        static Entry[] Ready()
        {
            if (readyVersion == Engine.version && readyMoves == Engine.moves) return ready;
            var list = new List<Entry>();
            foreach (var g in Engine.objs)
                if (!g.dead && g.activeInHierarchy)
                    foreach (var c in g.comps)
                        if (c is Collider col && col.enabled && !col.dead)
                        {
                            col.Box(out var lo, out var hi);
                            list.Add(new Entry { c = col, bit = 1 << g.layer, lo = lo, hi = hi });
                        }
            readyVersion = Engine.version;
            readyMoves = Engine.moves;
            return ready = list.ToArray();
        }

        // The nearest box hit along the ray within maxDistance; boxes holding the origin are not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
                                   float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // Hits are tested against the axis-aligned boxes from Box, so a rotated box or a
            // capsule can be hit where Unity's exact shape would not be.
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0) return false;
            var es = Ready();
            int best = -1;
            float bestT = maxDistance;
            for (int i = 0; i < es.Length; i++)
            {
                if ((layerMask & es[i].bit) == 0) continue;
                Vector3 lo = es[i].lo, hi = es[i].hi;
                if (origin.x >= lo.x && origin.x <= hi.x && origin.y >= lo.y && origin.y <= hi.y && origin.z >= lo.z && origin.z <= hi.z) continue;
                float t0 = 0, t1 = bestT;
                if (Slab(origin.x, d.x, lo.x, hi.x, ref t0, ref t1) && Slab(origin.y, d.y, lo.y, hi.y, ref t0, ref t1)
                    && Slab(origin.z, d.z, lo.z, hi.z, ref t0, ref t1) && (best < 0 || t0 < bestT)) { best = i; bestT = t0; }
            }
            if (best < 0) return false;
            var c = es[best].c;
            var rb = c.Body();
            hitInfo = new RaycastHit { point = origin + d * bestT, distance = bestT, collider = c, transform = rb is object ? rb.transform : c.transform };
            return true;
        }
        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-8f) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        // Each step: boxes that begin to overlap send OnCollisionEnter (OnTriggerEnter if either is a trigger) to both sides.
        internal static void Contacts()
        {
            // Only the Enter messages are sent. Unity also sends Stay and Exit messages, needs a
            // Rigidbody on at least one side, and skips layer pairs that its collision matrix
            // turns off. None of this happens here.
            var es = (Entry[])Ready().Clone();
            Array.Sort(es, (x, y) => x.lo.z.CompareTo(y.lo.z));   // sweep along z
            int n = es.Length;
            var list = new Collider[n]; var lo = new Vector3[n]; var hi = new Vector3[n]; var rb = new Rigidbody[n];
            for (int i = 0; i < n; i++) { list[i] = es[i].c; lo[i] = es[i].lo; hi[i] = es[i].hi; rb[i] = list[i].Body(); }
            var now = new HashSet<long>();
            var begun = new List<(int, int, Vector3)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n && lo[j].z <= hi[i].z; j++)
                {
                    if (ReferenceEquals(list[i].go, list[j].go) || rb[i] is object && ReferenceEquals(rb[i], rb[j])) continue;
                    Vector3 a = new Vector3(Math.Max(lo[i].x, lo[j].x), Math.Max(lo[i].y, lo[j].y), Math.Max(lo[i].z, lo[j].z));
                    Vector3 b = new Vector3(Math.Min(hi[i].x, hi[j].x), Math.Min(hi[i].y, hi[j].y), Math.Min(hi[i].z, hi[j].z));
                    if (a.x > b.x || a.y > b.y || a.z > b.z) continue;
                    int p = list[i].GetInstanceID(), q = list[j].GetInstanceID();
                    long key = ((long)Math.Min(p, q) << 32) | (uint)Math.Max(p, q);
                    now.Add(key);
                    // The contact point is the centre of the overlap box, not a point on the two
                    // surfaces as Unity reports it.
                    if (!touching.Contains(key)) begun.Add((i, j, (a + b) * 0.5f));
                }
            touching = now;
            foreach (var (i, j, point) in begun)
            {
                GameObject gi = rb[i] is object ? rb[i].gameObject : list[i].gameObject, gj = rb[j] is object ? rb[j].gameObject : list[j].gameObject;
                if (list[i].isTrigger || list[j].isTrigger)
                {
                    Send(gi, "OnTriggerEnter", list[j]);
                    Send(gj, "OnTriggerEnter", list[i]);
                }
                else
                {
                    Send(gi, "OnCollisionEnter", Hit(list[j], rb[j], gj, point));
                    Send(gj, "OnCollisionEnter", Hit(list[i], rb[i], gi, point));
                }
            }
        }
        static Collision Hit(Collider c, Rigidbody r, GameObject g, Vector3 point) => new Collision
        {
            collider = c, rigidbody = r, gameObject = g, transform = g.transform, contacts = new[] { new ContactPoint { point = point } }
        };
        // Sent to every script of the object, disabled ones too.
        static void Send(GameObject g, string message, object arg)
        {
            foreach (var c in g.comps.ToArray())
                if (c is Behaviour b && !b.dead) Engine.Call(b, message, arg);
        }
    }
}
