// Stand-in for Unity's engine (not Unity): Transform, the object hierarchy with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] Transform par;
        [NonSerialized] internal readonly List<Transform> kids = new List<Transform>();

        // Every change counts in Engine.moves, so the physics can tell when its cached boxes are stale.
        public Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; Engine.moves++; } }
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; Engine.moves++; } }
        public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; Engine.moves++; } }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => par is null ? m_LocalPosition : par.TransformPoint(m_LocalPosition);
            set => localPosition = par is null ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => par is null ? m_LocalRotation : par.rotation * m_LocalRotation;
            set => localRotation = par is null ? value : Quaternion.Inverse(par.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Scales are multiplied axis by axis and the parents' rotations are ignored, so under
        /// rotated parents this can differ from Unity's lossyScale.
        /// </summary>
        public Vector3 lossyScale => par is null ? m_LocalScale : Vector3.Scale(par.lossyScale, m_LocalScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return par is null ? q : par.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(m_LocalRotation) * ((par is null ? p : par.InverseTransformPoint(p)) - m_LocalPosition);
            return Div(q, m_LocalScale);
        }
        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent { get => par; set => SetParent(value); }
        public Transform root => par is null ? this : par.root;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        // Keeps the world position, rotation and scale unless told otherwise.
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p is null ? ws : Div(ws, p.lossyScale);
            }
            if (p is object && p.go.asset && !go.asset) Engine.MakeAsset(go);
            Engine.Refresh(go);
        }
        internal void Link(Transform p)
        {
            par?.kids.Remove(this);
            par = p;
            p?.kids.Add(this);
            Engine.moves++;
        }

        // A child's name, or a path of names ("Body/Wheel"); inactive children too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.kids.Find(k => k.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
        }
    }
}
