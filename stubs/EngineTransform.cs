// Stand-in for Unity's Transform and RectTransform (UnityEngine), in 2D: positions, z rotation and scale,
// with a child's world values following its parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 lp, le, ls = Vector3.one;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 localPosition { get => lp; set => lp = value; }
        /// <summary>
        /// Only z is wrapped into 0 to 360 here, and x and y come back as they were set, while
        /// Unity reports all three angles normalized.
        /// </summary>
        public Vector3 localEulerAngles { get => Norm(le); set => le = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => parentT == null ? ls : Mul(parentT.lossyScale, ls);
        float WorldZ => (parentT == null ? 0 : parentT.WorldZ) + le.z;

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles
        {
            get => Norm(new Vector3(le.x, le.y, WorldZ));
            set => le = new Vector3(value.x, value.y, value.z - (parentT == null ? 0 : parentT.WorldZ));
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            // Only the z angle turns points here, and the x and y angles are stored but ignored,
            // while Unity rotates in three dimensions.
            Vector3 q = Rot(le.z, Mul(ls, p)) + lp;
            return parentT == null ? q : parentT.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = Rot(-le.z, (parentT == null ? w : parentT.InverseTransformPoint(w)) - lp);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }

        public void Rotate(Vector3 euler) => le += euler;
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, wscale = lossyScale;
            float wz = WorldZ;
            bool was = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            if (p != null) Attach(p);
            else
            {
                parentT = null;
                if (!gameObject.template) Engine.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = wp;
                le.z = wz - (p == null ? 0 : p.WorldZ);
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(wscale.x, ps.x), Div(wscale.y, ps.y), Div(wscale.z, ps.z));
            }
            if (was != gameObject.activeInHierarchy) Engine.Propagate(gameObject, !was);
        }

        internal void Attach(Transform p)
        {
            parentT = p;
            p.children.Add(this);
        }

        static Vector3 Norm(Vector3 e) => new Vector3(e.x, e.y, ((e.z % 360) + 360) % 360);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Rot(float degrees, Vector3 v)
        {
            if (degrees % 360 == 0) return v;
            double r = degrees * System.Math.PI / 180, c = System.Math.Cos(r), s = System.Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }

    /// <summary>Every object's transform here is a RectTransform, so UI code can cast any of them.</summary>
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 anchorMin, anchorMax, pivot, sizeDelta;
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size;
            else sizeDelta.y = size;
        }
    }
}
