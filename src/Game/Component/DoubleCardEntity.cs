/*
 * Flips a two-sided card about its Y axis and keeps the visible face in step with the side turned
 * toward the camera. SetTargetCard starts a timer that calls UpdateCard each tick and
 * UpdateCardComplete at the end. Both call CheckCard, which picks the face from the camera's and
 * card's forward vectors. The CurCardState setter then shows that face and hides the other. Init
 * supplies the camera that every face check reads, so it is called before the other methods.
 */
using System;
using Framework.Timer;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game.Component
{
    /// <summary>
    /// 双面卡牌实体
    /// </summary>
    public class DoubleCardEntity : MonoBehaviour
    {
        [SerializeField] Transform _entity;
        [SerializeField] CardShower _foreCard;
        [SerializeField] CardShower _breakCard;

        Transform _camera;
        TimeHandler _animHandler;

        int _curCardState; //暂存卡牌状态，代表了卡牌当前应该为什么状态
        int _targetCardState;//播放动画时
        Action _callback;

        /// <summary>
        /// A negative dot product between camera and card forward vectors selects the Break face;
        /// zero or positive selects Fore.
        /// </summary>
        bool _showsBack => Vector3.Dot(_camera.forward, _entity.forward) < 0;
        /// <summary>
        /// This reads the requested target, not the face now showing, so it becomes true as soon as
        /// a flip to Fore starts.
        /// </summary>
        public bool IsOpen => _targetCardState == (int)E_DoubleCardState.Fore;
        public CardShower ForeCard => _foreCard;
        public CardShower BreakCard => _breakCard;

        int CurCardState
        {
            get => _curCardState;
            set
            {
                // Faces are toggled only on a change, so the many CheckCard calls during a flip do
                // no repeated work.
                if (value != _curCardState)
                {
                    _curCardState = value;
                    if (value == (int)E_DoubleCardState.Break)
                    {
                        _breakCard.ShowCard();
                        _foreCard.HideCard();
                    }
                    else if (value == (int)E_DoubleCardState.None)
                    {
                        _breakCard.HideCard();
                        _foreCard.HideCard();
                    }
                    else if (value == (int)E_DoubleCardState.Fore)
                    {
                        _breakCard.HideCard();
                        _foreCard.ShowCard();
                    }
                }
            }
        }

        public void Init(Transform cameraTransform,int defaultState = 0)
        {
            _camera = cameraTransform;
            // -2 matches no state, so the check in SetTargetCard fails and a zero-length timer is
            // started, snapping the card to its default pose and face.
            _curCardState = -2;
            SetTargetCard(defaultState, 0, null);
        }

        public void ToFore(float duration, Action callback = null)
        {
            SetTargetCard((int)E_DoubleCardState.Fore, duration, callback);
        }

        public void ToBreak(float duration, Action callback = null)
        {
            SetTargetCard((int)E_DoubleCardState.Break, duration, callback);
        }

        void SetTargetCard(int target, float duration,Action callback)
        {
            // The callback runs immediately only when the face already matches and no timer is
            // running; otherwise any running timer is killed and replaced by a new one.
            if (CurCardState == target && (_animHandler == null || _animHandler.IsDone))
            {
                callback?.Invoke();
                return;
            }
            _animHandler?.Kill();
            _callback = callback;
            _targetCardState = target;
            _animHandler = GameUpdateMgr.Instance.CreateTimer(duration, UpdateCardComplete, UpdateCard);
        }

        void UpdateCardComplete()
        {
            // The exact end angle is set so the card finishes square: 0 for Fore, 180 for any
            // other target.
            int targetAngle = _targetCardState == (int)E_DoubleCardState.Fore ? 0 : 180;
            _entity.eulerAngles = new Vector3(0, targetAngle, 0);
            CheckCard();
            _callback?.Invoke();
        }

        void UpdateCard(float progress)
        {
            int totalAngle = -180;
            // Progress is reversed for Fore so the angle runs from -180 back to 0; for example,
            // progress 0.25 gives -45 toward Break and -135 toward Fore.
            progress = _targetCardState == (int)E_DoubleCardState.Fore ? 1 - progress : progress;
            float curAngle = totalAngle * progress;
            _entity.eulerAngles = new Vector3(0, curAngle, 0);
            CheckCard();
        }

        public void CheckCard()
        {
            if (_showsBack)
                CurCardState = (int)E_DoubleCardState.Break;
            else CurCardState = (int)E_DoubleCardState.Fore;
        }
    }
}
