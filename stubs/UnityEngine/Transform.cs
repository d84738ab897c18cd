// Stand-in for Unity's engine (UnityEngine): Transform and RectTransform. Children in sibling order, local and
// world position, rotation and scale, and the RectTransform layout values (no layout engine runs).
using System;
using System.Collections;
using System.Collections.Generic;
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

        public Transform GetChild(int index)
        {
            if (index >= children.Count && index >= 0 && owner != null && owner.isBlank && !owner.destroyed)
                Engine.GrowChildren(this, index);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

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
            // A root transform is left where it is in this stub, while Unity's SetSiblingIndex
            // also reorders the root objects of a scene.
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            index = Mathf.Clamp(index, 0, list.Count);
            list.Insert(index, this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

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
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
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
                // Scales are multiplied axis by axis up the parent chain, ignoring rotation;
                // Unity's lossyScale also reflects a rotated child under a non-uniformly scaled
                // parent, so the two differ there.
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

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotationValue * q;
            else rotation = q * rotation;
        }

        /// <summary>
        /// The axis times the angle is applied as Euler angles in this stub, while Unity turns by
        /// that many degrees about the axis; they agree only for a unit coordinate axis, e.g.
        /// (0,1,0) and 90, and differ for (1,1,0) or (0,2,0).
        /// </summary>
        public void Rotate(Vector3 axis, float angle) { Rotate(axis * angle); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            // Here anchoredPosition is just the local x and y whatever the anchors are; Unity
            // measures it from the anchor reference point, so the two match only when that point
            // lies at the parent's origin.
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
    }
}
