// Stand-in for Unity's engine (UnityEngine): Transform and RectTransform. Children in sibling order, local and
// world position, rotation and scale, and the RectTransform layout values (no layout engine runs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get
            {
                if (parentTransform == null && owner != null && owner.isBlank && owner.registered && !owner.destroyed) Engine.GrowParent(this);
                return parentTransform;
            }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public bool hasChanged { get; set; }

        public Transform GetChild(int index)
        {
            if (index >= children.Count && index >= 0 && owner != null && owner.isBlank && !owner.destroyed)
                Engine.GrowChildren(this, index);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform found = this;
            foreach (var part in n.Split('/'))
            {
                var next = found.children.FirstOrDefault(c => c.name == part);
                if (next == null && found.owner != null && found.owner.isBlank)
                {
                    next = Engine.GrowChildren(found, found.children.Count);
                    next.name = part;
                }
                if (next == null) return null;
                found = next;
            }
            return found;
        }

        public Transform FindChild(string n) { return Find(n); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool before = owner.activeInHierarchy;
            Engine.Reparent(this, p, -1);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = parentTransform != null ? parentTransform.lossyScale : Vector3.one;
                localScaleValue = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool after = owner.activeInHierarchy;
            if (before != after) Engine.HierarchyActiveChanged(owner, after);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public int GetSiblingIndex() { return parentTransform != null ? parentTransform.children.IndexOf(this) : Engine.RootIndex(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            index = Mathf.Clamp(index, 0, list.Count);
            list.Insert(index, this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void DetachChildren()
        {
            foreach (var c in children.ToArray()) c.SetParent(null, true);
        }

        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.parentTransform)
                if (t == p) return true;
            return false;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                var s = localScaleValue;
                return parentTransform == null ? s : Vector3.Scale(parentTransform.lossyScale, s);
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotationValue * q;
            else rotation = q * rotation;
        }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 axis, float angle) { Rotate(axis * angle); }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir);
        }

        public void SetPositionAndRotation(Vector3 p, Quaternion r)
        {
            position = p;
            rotation = r;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        Vector2 ParentSize
        {
            get
            {
                var p = parentTransform as RectTransform;
                if (p != null) return p.rect.size;
                return new Vector2(Screen.width, Screen.height);
            }
        }

        public Rect rect
        {
            get
            {
                var ps = ParentSize;
                var size = new Vector2(ps.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, ps.y * (anchorMax.y - anchorMin.y) + sizeDelta.y);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                var offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                var offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var ps = ParentSize;
            if (axis == Axis.Horizontal) sizeDelta = new Vector2(size - ps.x * (anchorMax.x - anchorMin.x), sizeDelta.y);
            else sizeDelta = new Vector2(sizeDelta.x, size - ps.y * (anchorMax.y - anchorMin.y));
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            var axis = edge == Edge.Left || edge == Edge.Right ? Axis.Horizontal : Axis.Vertical;
            SetSizeWithCurrentAnchors(axis, size);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }

        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin);
            corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax);
            corners[3] = new Vector3(r.xMax, r.yMin);
        }

        public void ForceUpdateRectTransforms() { }
    }
}
