/*
 * Places a tooltip box beside a target RectTransform, working in the root rect's local space.
 * AutoController turns the target's world position into a root-local point. On each axis it tries
 * the preferred side, then the opposite side, then the target's own coordinate. It then clamps the
 * result so the box stays inside the root.
 */
using UnityEngine;

namespace Framework.Utils.UITools
{
    /// <summary>
    /// 自适应提示框：把提示框摆到目标框旁边（按给定方向，超出界面时翻到另一侧），并限制在界面内
    /// </summary>
    public class AdjustBox
    {
        private readonly Camera _uiCamera;
        private readonly RectTransform _root;
        private readonly RectTransform _box;
        private readonly Vector2 _side;

        /// <summary>
        /// 提示框与目标框之间的间距
        /// </summary>
        public Vector2 ExpendDistance;

        /// <param name="side">优先摆放的方向：x 1 右 -1 左，y 1 上 -1 下，0 居中对齐</param>
        public AdjustBox(Camera uiCamera, RectTransform root, RectTransform box, Vector2Int side)
        {
            _uiCamera = uiCamera;
            _root = root;
            _box = box;
            _side = side;
        }

        public void AutoController(RectTransform target)
        {
            Vector2 screen = RectTransformUtility.WorldToScreenPoint(_uiCamera, target.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_root, screen, _uiCamera, out Vector2 center);
            Vector2 boxHalf = _box.rect.size * 0.5f;
            // This is the half-range the box center may use; positions are compared as symmetric
            // around the root's local origin.
            Vector2 room = _root.rect.size * 0.5f - boxHalf;
            // This is the center-to-center distance that puts the box just beside the target; for
            // example, a target 100 wide, a box 200 wide and a spacing of 10 give 50 + 100 + 10 =
            // 160 on x.
            Vector2 reach = target.rect.size * 0.5f + boxHalf + ExpendDistance;
            Vector2 pos = center;
            for (int axis = 0; axis < 2; axis++)
            {
                // 先放优先的一侧，放不下翻到另一侧，两侧都放不下就对齐目标
                float p = center[axis] + _side[axis] * reach[axis];
                if (Mathf.Abs(p) > room[axis]) p = center[axis] - _side[axis] * reach[axis];
                // With side 0 both tries equal the center, so on that axis the box is centered on
                // the target.
                if (Mathf.Abs(p) > room[axis]) p = center[axis];
                pos[axis] = Mathf.Clamp(p, -room[axis], room[axis]);
            }
            _box.anchoredPosition = pos;
        }
    }
}
