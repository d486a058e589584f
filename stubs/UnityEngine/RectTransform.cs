// Stand-in for Unity's RectTransform: anchors, pivot, anchored position and size, and the rect they make inside the parent's rect.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100, 100);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get => _anchorMin;
            // Only the anchor is stored, so localPosition stays and anchoredPosition shifts.
            // Unity, which stores anchoredPosition, keeps it and moves the rect instead.
            set => _anchorMin = value;
        }

        public Vector2 anchorMax
        {
            get => _anchorMax;
            set => _anchorMax = value;
        }

        public Vector2 sizeDelta
        {
            get => _sizeDelta;
            set => _sizeDelta = value;
        }

        public Vector2 pivot
        {
            get => _pivot;
            set => _pivot = value;
        }

        private Vector2 ParentSize => parent is RectTransform p ? p.rect.size : Vector2.zero;

        /// <summary>Position of the pivot from the anchor reference point.</summary>
        public Vector2 anchoredPosition
        {
            get
            {
                var ps = ParentSize;
                var lp = localPosition;
                var pp = parent is RectTransform p ? p._pivot : Vector2.zero;
                var anchorRef = new Vector2(
                    Mathf.Lerp(_anchorMin.x, _anchorMax.x, _pivot.x) * ps.x - pp.x * ps.x,
                    Mathf.Lerp(_anchorMin.y, _anchorMax.y, _pivot.y) * ps.y - pp.y * ps.y);
                return new Vector2(lp.x - anchorRef.x, lp.y - anchorRef.y);
            }
            set
            {
                var ps = ParentSize;
                var pp = parent is RectTransform p ? p._pivot : Vector2.zero;
                var anchorRef = new Vector2(
                    Mathf.Lerp(_anchorMin.x, _anchorMax.x, _pivot.x) * ps.x - pp.x * ps.x,
                    Mathf.Lerp(_anchorMin.y, _anchorMax.y, _pivot.y) * ps.y - pp.y * ps.y);
                localPosition = new Vector3(value.x + anchorRef.x, value.y + anchorRef.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                var a = anchoredPosition;
                return new Vector3(a.x, a.y, localPosition.z);
            }
            set
            {
                anchoredPosition = new Vector2(value.x, value.y);
                var lp = localPosition;
                localPosition = new Vector3(lp.x, lp.y, value.z);
            }
        }

        public Rect rect
        {
            get
            {
                var ps = ParentSize;
                var size = new Vector2(_sizeDelta.x + (_anchorMax.x - _anchorMin.x) * ps.x,
                    _sizeDelta.y + (_anchorMax.y - _anchorMin.y) * ps.y);
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(_sizeDelta, _pivot);
            set
            {
                var offset = value - offsetMin;
                _sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot);
            set
            {
                var offset = value - offsetMax;
                _sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, _pivot);
            }
        }

    }
}
