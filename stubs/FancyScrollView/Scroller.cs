// Stand-in for FancyScrollView's Scroller: the scroll position, jumps and scrolls over frames, selection and value callbacks; no dragging.
using System;
using EasingCore;
using UnityEngine;

namespace FancyScrollView
{
    public class Scroller : MonoBehaviour
    {
        [SerializeField] private RectTransform viewport;
        [SerializeField] private ScrollDirection scrollDirection = ScrollDirection.Vertical;

        [NonSerialized] private float _position;
        [NonSerialized] private int _totalCount;
        [NonSerialized] private bool _autoScrolling;
        [NonSerialized] private float _from, _to, _startTime, _duration;
        private Action _onComplete;
        private Action<float> _onValueChanged;
        private Action<int> _onSelectionChanged;

        public ScrollDirection ScrollDirection => scrollDirection;

        /// <summary>The viewport's length along the scroll axis (the own rect without a viewport).</summary>
        public float ViewportSize
        {
            get
            {
                var size = (viewport != null ? viewport : (RectTransform)transform).rect.size;
                return scrollDirection == ScrollDirection.Horizontal ? size.x : size.y;
            }
        }

        public float Position
        {
            get => _position;
            set
            {
                _autoScrolling = false;
                UpdatePosition(value);
            }
        }

        public void OnValueChanged(Action<float> callback) => _onValueChanged = callback;

        public void OnSelectionChanged(Action<int> callback) => _onSelectionChanged = callback;

        public void SetTotalCount(int totalCount) => _totalCount = totalCount;

        /// <summary>Scrolls to the position over the duration; the selection moves to the item there at once.</summary>
        public void ScrollTo(float position, float duration, Ease easing, Action onComplete = null)
        {
            _onSelectionChanged?.Invoke(Mathf.Clamp(Mathf.RoundToInt(position), 0, Mathf.Max(_totalCount - 1, 0)));
            if (duration <= 0f)
            {
                Position = position;
                onComplete?.Invoke();
                return;
            }
            (_from, _to, _startTime, _duration, _onComplete) = (_position, position, Time.unscaledTime, duration, onComplete);
            _autoScrolling = true;
        }

        private void Update()
        {
            if (!_autoScrolling) return;
            var t = Mathf.Clamp01((Time.unscaledTime - _startTime) / _duration);
            // The easing argument of ScrollTo is never used, so the position moves linearly from
            // start to end. FancyScrollView instead shapes the scroll with the chosen easing
            // curve.
            UpdatePosition(Mathf.Lerp(_from, _to, t));
            if (t < 1f) return;
            _autoScrolling = false;
            var done = _onComplete;
            _onComplete = null;
            done?.Invoke();
        }

        private void UpdatePosition(float position)
        {
            _position = position;
            _onValueChanged?.Invoke(position);
        }
    }
}
