// Stand-in for Unity's Transform: the hierarchy, sibling order, local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        protected internal Transform()
        {
        }

        public Transform parent => parentField;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            DetachFromParent();
            if (p != null)
            {
                AttachTo(p);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parentField != null ? parentField.lossyScale : Vector3.one;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (p != null && p.gameObject.inScene) gameObject.AddToScene();
            gameObject.RefreshActive();
        }

        private static float Div(float a, float b) => b == 0 ? a : a / b;

        internal void AttachTo(Transform p)
        {
            parentField = p;
            p.children.Add(this);
        }

        internal void DetachFromParent()
        {
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField = null;
        }

        /// <summary>
        /// A root gives 0 here, while Unity gives the root's place among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentField == null ? 0 : parentField.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // A root is left where it is here, while Unity reorders it among the scene's root
            // objects.
            if (parentField == null) return;
            var list = parentField.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>A child by name, or by a path of names.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children)
                {
                    if (c.gameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => _localRotation.eulerAngles;
            set => _localRotation = Quaternion.Euler(value);
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? _localRotation : parentField.rotation * _localRotation;
            set => _localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 position
        {
            get => parentField == null ? _localPosition : parentField.TransformPoint(_localPosition);
            set => _localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentField == null) return _localScale;
                return Vector3.Scale(parentField.lossyScale, _localScale);
            }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        internal void CopyFrom(Transform other)
        {
            parentField = other.parentField;
            if (parentField != null) parentField.children[parentField.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (var c in children) c.parentField = this;
            _localPosition = other._localPosition;
            _localRotation = other._localRotation;
            _localScale = other._localScale;
        }
    }
}
