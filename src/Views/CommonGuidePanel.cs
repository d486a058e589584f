/*
 * Guide overlay that highlights a GuideNode passed in on open and places a tip window beside it.
 * Mask nodes are moved under this panel, drawn on top, at the target's position. Other nodes stay
 * where they are, and DoUpdate follows their screen position each frame. AdjustBox positions the
 * tip window around _target, and ResetNode puts a moved node back under its original parent at its
 * original sibling index.
 */
using DG.Tweening;
using Framework.UI;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Framework.Timer;
using IcecreamView;
using System.Guide;
using UnityEngine;
using Utils;

namespace Views
{
public class CommonGuidePanel
        : IC_AbstractModule
    {
        [SerializeField] private RectTransform _mask;
        [SerializeField] private RectTransform _target;
        [SerializeField] private RectTransform _tipWindow;
        [SerializeField] private TMPro.TMP_Text _tipText;
        /// <summary>
        /// _basePosition, _baseParent and _objectIndex record where the node was before SetNode
        /// moves it; ResetNode uses them to put it back.
        /// </summary>
        private Vector3 _basePosition;
        private Transform _baseParent;
        GuideNode _node;
        private int _objectIndex;
        private Framework.Utils.UITools.AdjustBox _adjustBox;

        /// <summary>
        /// DoUpdate stays registered until OnDestroy, so it also runs while the panel is closed; it
        /// returns early then because _node is null.
        /// </summary>
        public override void OnInitView()
        {
            _node = null;
            GameUpdateMgr.Instance.AddUpdater(DoUpdate, GameUpdateMgr.UpdaterType.Update);
            _adjustBox = new Framework.Utils.UITools.AdjustBox(
                CameraGroup.Instance.GetCamera(Framework.Utils.CameraType.UI), (RectTransform)transform, _tipWindow,
                new Vector2Int(1, 1));
        }

        void DoUpdate()
        {
            if (_node == null)
                return;
            // Mask nodes are skipped because they already sit under this panel at the target's
            // position.
            if (!_node.IsMask)
            {
                Vector2 screenPoint = UIKit.WorldPointToScreenPoint(_node.transform.position, CameraGroup.Instance.GetCamera(_node.fromCameraType));
                _target.anchoredPosition  = UIKit.ScreenPointToUILocalPoint(CameraGroup.Instance.GetCamera(Framework.Utils.CameraType.UI), _mask, screenPoint);
                // The node's transform must be a RectTransform, because the explicit cast throws
                // otherwise.
                _target.sizeDelta = ((RectTransform)_node.transform).rect.size;
            }

            _adjustBox.ExpendDistance = _node.guideWindowExpend;
            _adjustBox.AutoController(_target);
        }
        
        public override void OnOpenView(IC_ViewData parameters)
        {
            // The previous node is restored first. The new node's parent, index and position are
            // then recorded before SetNode reparents it.
            ResetNode();
            _node = parameters.GetValue<GuideNode>(0);
            _objectIndex = _node.transform.GetSiblingIndex();
            _baseParent = _node.transform.parent;
            _basePosition = _node.transform.position;
            
            SetNode();
        }

        public override void OnCloseView()
        {
          ResetNode();
        }

        private void OnDestroy()
        {
            GameUpdateMgr.Instance.RemoveUpdater(DoUpdate, GameUpdateMgr.UpdaterType.Update);
        }

        private void SetNode()
        {
            _mask.gameObject.SetActive(_node.IsMask);
            
            // The screen point is taken before reparenting, because SetParent with false keeps the
            // local values and so moves the node in the world.
            Vector2 screenPoint = UIKit.WorldPointToScreenPoint(_node.transform.position, CameraGroup.Instance.GetCamera(_node.fromCameraType));
            if (_node.IsMask)
            {   
                _node.transform.SetParent(transform,false);
                _node.transform.SetAsLastSibling();
            }
            _target.anchoredPosition =  UIKit.ScreenPointToUILocalPoint(CameraGroup.Instance.GetCamera(Framework.Utils.CameraType.UI), _mask, screenPoint);
            if (_node.IsMask)
            {
                _node.transform.position = _target.position; 
            }
            
            _target.sizeDelta = ((RectTransform)_node.transform).rect.size;
            _adjustBox.ExpendDistance = _node.guideWindowExpend;
            _adjustBox.AutoController(_target);
            
            // The tip window is moved after the node so that it draws above it; a null or empty
            // tip hides the window.
            _tipWindow.transform.SetAsLastSibling();
            _tipText.text = _node.Tip;
            _tipWindow.gameObject.SetActive(!string.IsNullOrEmpty(_node.Tip));
        }

        private void ResetNode()
        {
            if (_node != null)
            {
                // A node that had no original parent is destroyed rather than kept.
                if (_baseParent == null)
                    Destroy(_node.gameObject);
                else if (_node.transform.parent != _baseParent)
                {
                    // Only a node whose parent changed, which is a mask node, is moved back. Its
                    // world position is then reset, because SetParent with false kept its local
                    // position.
                    _node.transform.SetParent(_baseParent, false);
                    _node.transform.SetSiblingIndex(_objectIndex);
                    if (_node.IsMask)
                    {
                        _node.transform.position = _basePosition;
                    }
                }

                _node = null;
            }
        }
    }
}
