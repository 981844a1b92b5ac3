// Stand-in for UnityEngine.Transform and RectTransform: hierarchy and local/world pose (data kept on the GameObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform() { }

        internal virtual Vector3 GetLP() { return go.lp; }
        internal virtual void SetLP(Vector3 v) { go.lp = v; }
        public Vector3 localPosition
        {
            get { return go.tr != this ? go.tr.localPosition : GetLP(); }
            set { if (go.tr != this) go.tr.localPosition = value; else SetLP(value); }
        }
        public Quaternion localRotation { get { return go.lr; } set { go.lr = value; } }
        public Vector3 localScale { get { return go.ls; } set { go.ls = value; } }
        public Vector3 localEulerAngles { get { return go.lr.eulerAngles; } set { go.lr = Quaternion.Euler(value); } }

        public Transform parent { get { return go.parentGo == null ? null : go.parentGo.tr; } set { SetParent(value, true); } }
        public Transform root { get { var g = go; while (g.parentGo != null) g = g.parentGo; return g.tr; } }
        public int childCount { get { return go.kids.Count; } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parent == null ? go.lr : parent.rotation * go.lr; }
            set { go.lr = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { var s = go.ls; return parent == null ? s : Vector3.Scale(parent.lossyScale, s); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Matrix4x4 localToWorldMatrix
        {
            get { var m = Matrix4x4.TRS(localPosition, go.lr, go.ls); return parent == null ? m : parent.localToWorldMatrix * m; }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
        public Vector3 TransformPoint(Vector3 p)
        {
            var v = go.lr * Vector3.Scale(go.ls, p) + localPosition;
            return parent == null ? v : parent.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = (parent == null ? p : parent.InverseTransformPoint(p)) - localPosition;
            v = Quaternion.Inverse(go.lr) * v;
            return new Vector3(Div(v.x, go.ls.x), Div(v.y, go.ls.y), Div(v.z, go.ls.z));
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }
        public Vector3 TransformVector(Vector3 v)
        {
            var w = go.lr * Vector3.Scale(go.ls, v);
            return parent == null ? w : parent.TransformVector(w);
        }
        public Vector3 InverseTransformVector(Vector3 v)
        {
            var w = Quaternion.Inverse(go.lr) * (parent == null ? v : parent.InverseTransformVector(v));
            return new Vector3(Div(w.x, go.ls.x), Div(w.y, go.ls.y), Div(w.z, go.ls.z));
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Translate(Vector3 translation, Transform relativeTo) { position += relativeTo == null ? translation : relativeTo.TransformDirection(translation); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) go.lr = go.lr * q; else rotation = q * rotation;
        }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) go.lr = go.lr * q; else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            Runtime.Reparent(go, p == null ? null : p.go, -1);
            if (worldPositionStays)
            {
                rotation = wr;
                position = wp;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                go.ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Runtime.Refresh(go);
        }

        public Transform GetChild(int index)
        {
            // On a placeholder object, an index past the end creates children named by position
            // until it exists, unlike Unity, which throws for any out-of-range index. A negative
            // index still throws here.
            if (go.placeholder) while (go.kids.Count <= index) Runtime.NewChild(go, "Child" + go.kids.Count, null);
            if (index < 0 || index >= go.kids.Count) throw new UnityException("Transform child out of bounds");
            return go.kids[index].tr;
        }
        public Transform Find(string n)
        {
            var g = go;
            foreach (var part in n.Split('/'))
            {
                var k = g.kids.FirstOrDefault(x => x.name == part);
                if (k == null)
                {
                    // A missing path part on a placeholder object is created as a new child, so
                    // the lookup succeeds, unlike Unity, which returns null whenever a part is not
                    // found.
                    if (!g.placeholder) return null;
                    k = Runtime.NewChild(g, part, null);
                }
                g = k;
            }
            return g.tr;
        }
        public Transform FindChild(string n) { return Find(n); }
        public int GetSiblingIndex() { return go.parentGo == null ? Runtime.Roots().IndexOf(go) : go.parentGo.kids.IndexOf(go); }
        public void SetSiblingIndex(int index)
        {
            // Root objects are left where they are here, unlike Unity, which reorders them among
            // the scene's root objects.
            if (go.parentGo == null) return;
            var l = go.parentGo.kids;
            l.Remove(go);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), go);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public bool IsChildOf(Transform p)
        {
            for (var g = go; g != null; g = g.parentGo) if (p != null && g == p.go) return true;
            return false;
        }
        public void DetachChildren() { foreach (var k in go.kids.ToArray()) k.tr.SetParent(null, true); }
        public IEnumerator GetEnumerator() { return go.kids.Select(k => k.tr).ToList().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        Vector2 amin = new Vector2(0.5f, 0.5f), amax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), sd = new Vector2(100f, 100f), ap;
        internal RectTransform() { }

        public Vector2 anchorMin { get { return amin; } set { amin = value; } }
        public Vector2 anchorMax { get { return amax; } set { amax = value; } }
        public Vector2 pivot { get { return piv; } set { piv = value; } }
        public Vector2 sizeDelta { get { return sd; } set { sd = value; } }
        public Vector2 anchoredPosition { get { return ap; } set { ap = value; } }
        public Vector3 anchoredPosition3D { get { return new Vector3(ap.x, ap.y, go.lp.z); } set { ap = value; go.lp.z = value.z; } }

        Rect ParentRect()
        {
            var p = parent as RectTransform;
            return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
        }
        Vector2 Ref()
        {
            var r = ParentRect();
            return new Vector2(r.x + r.width * (amin.x + piv.x * (amax.x - amin.x)), r.y + r.height * (amin.y + piv.y * (amax.y - amin.y)));
        }
        internal override Vector3 GetLP() { var r = Ref(); return new Vector3(ap.x + r.x, ap.y + r.y, go.lp.z); }
        internal override void SetLP(Vector3 v) { var r = Ref(); ap = new Vector2(v.x - r.x, v.y - r.y); go.lp = v; }

        public Rect rect
        {
            get
            {
                var p = ParentRect();
                float w = p.width * (amax.x - amin.x) + sd.x, h = p.height * (amax.y - amin.y) + sd.y;
                return new Rect(-piv.x * w, -piv.y * h, w, h);
            }
        }
        public Vector2 offsetMin
        {
            get { return ap - Vector2.Scale(sd, piv); }
            set { var o = value - offsetMin; sd -= o; ap += Vector2.Scale(o, Vector2.one - piv); }
        }
        public Vector2 offsetMax
        {
            get { return ap + Vector2.Scale(sd, Vector2.one - piv); }
            set { var o = value - offsetMax; sd += o; ap += Vector2.Scale(o, piv); }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var p = ParentRect();
            int i = (int)axis;
            sd[i] = size - (i == 0 ? p.width : p.height) * (amax[i] - amin[i]);
        }
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int i = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            amin[i] = amax[i] = end ? 1f : 0f;
            sd[i] = size;
            ap[i] = end ? -inset - size * (1f - piv[i]) : inset + size * piv[i];
        }
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }
        public void ForceUpdateRectTransforms() { }
    }

    public class UnityException : Exception { public UnityException() { } public UnityException(string message) : base(message) { } }
}
