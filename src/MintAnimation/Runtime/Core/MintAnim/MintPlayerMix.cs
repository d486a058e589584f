/*
 * Holds one serializable animation step, with start and end fields for every supported value type,
 * and turns it into a concrete player. InitAnim creates the player that matches PlayerType and
 * lets it copy the fields it needs through UpdateForMix. It then runs the player's Init on the
 * transform and, on success, forwards the tween's completion to OnComplete. UpdateData and
 * RefreshData reuse the transform stored by InitAnim, so InitAnim must run first.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable]
    public class MintPlayerMix
    {
        public Vector3 StartV3;
        public Vector3 EndV3;

        public Color StartCol;
        public Color EndCol;
        public float StartF;
        public float EndF;

        /// <summary>
        /// Rotation steps read quaternion components from these in x, y, z, w order.
        /// </summary>
        public Vector4 StartV4;
        public Vector4 EndV4;
        
        public MintTweenOptions TweenOptions ;
        public bool IsLocal;
        public bool IsAutoStartValue;
        /// <summary>
        /// When set, MintAnimator starts the following step in the same group as this one.
        /// </summary>
        public bool IsSync;

        public MintPlayerType PlayerType;

        public MintPlayerBase Player { get; private set; }

        /// <summary>
        /// Copies the configured values only. Player, the stored transform and OnComplete stay
        /// unset until InitAnim runs on the copy.
        /// </summary>
        public MintPlayerMix Clone()
        {
            return new MintPlayerMix
            {
                StartV3 = StartV3,
                StartF = StartF,
                StartCol = StartCol,
                StartV4 = StartV4,
                EndF = EndF,
                EndCol = EndCol,
                EndV3 = EndV3,
                EndV4 = EndV4,
                IsAutoStartValue = IsAutoStartValue,
                IsLocal = IsLocal,
                IsSync = IsSync,
                PlayerType = PlayerType,
                TweenOptions = TweenOptions
            };
        }
        
        public bool InitAnim(Transform transform)
        {
            _transform = transform;
            // A PlayerType outside the listed cases leaves Player unchanged, which is null on a
            // first call.
            switch (PlayerType)
            {
                case MintPlayerType.None:
                    Player = new MintPlayerNone();
                    break;
                case MintPlayerType.Position:
                    Player = new MintPlayerPosition();
                    break;
                case MintPlayerType.Rotation:
                    Player = new MintPlayerRotation();
                    break;
                case MintPlayerType.Scale:
                    Player = new MintPlayerScale();
                    break;
                case MintPlayerType.Euler:
                    Player = new MintPlayerEuler();
                    break;
                case MintPlayerType.GraphicColor:
                    Player = new MintPlayerGraphicColor();
                    break;
                case MintPlayerType.GraphicAlpha:
                    Player = new MintPlayerGraphicAlpha();
                    break;
                case MintPlayerType.AnchoredPos:
                    Player = new MintPlayerAnchoredPos();
                    break;
                case MintPlayerType.SizeDelta:
                    Player = new MintPlayerSizeDelta();
                    break;
                case MintPlayerType.RendererColor:
                    Player = new MintPlayerRendererColor();
                    break;
            }

            _curPlayerType = PlayerType;
            Player.UpdateForMix(this);
            var r = Player.Init(transform);
            if (r)
            {
                Player.Tween.OnComplete += OnCompleteAnim;
            }
            return r;
        }
        
        public void UpdateData()
        {
            if (PlayerType != _curPlayerType)
            {
                // A type change discards the old player: its tween is killed, then a new player is
                // built and initialized on the stored transform.
                Player.Tween?.Kill();
                InitAnim(_transform);
                return;
            }
            // With the same type, the existing player only recopies values from this step.
            Player.UpdateForMix(this);
        }

        public void RefreshData()
        {
            Player.Tween?.Kill();
            InitAnim(_transform);
        }

        private Transform _transform;
        
        private MintPlayerType _curPlayerType ;
        
        public Action OnComplete;
        private void OnCompleteAnim()
        {
            OnComplete?.Invoke();
        }
    }
}
