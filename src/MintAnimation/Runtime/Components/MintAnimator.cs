/*
 * Plays a list of MintPlayerMix steps on this GameObject as a sequence of groups. Init builds the
 * steps once and points each step's OnComplete at OnAnimEnd. NextAnim starts a step and keeps
 * starting the following steps while IsSync is set. OnAnimEnd counts the group down, and at zero
 * it starts the next group, loops or completes. _curIndex, _curPlayingCount and _curPlayingAnims
 * are shared across these calls, and every playback method does nothing until Init has succeeded.
 */
using System;
using System.Collections.Generic;
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components
{
    [AddComponentMenu("MintAnimation/Animator")]
    public class MintAnimator : MonoBehaviour,IMintAnim
    {
        public bool IsAutoPlay = false;
        public bool IsLoop = false;
        
        public MintAnimConfig AnimConfig;
        public List<MintPlayerMix> Anims;
        
        private bool _isInit = false;
        private List<MintPlayerMix> _anims;

        /// <summary>
        /// Index of the last step started in the running group. OnAnimEnd moves past it, and
        /// OnCompleteAnim sets it to -1.
        /// </summary>
        private int _curIndex = 0;
        
        /// <summary>
        /// Number of steps in the running group that have started but not yet ended; zero means
        /// idle.
        /// </summary>
        private int _curPlayingCount = 0;
        private List<MintPlayerMix> _curPlayingAnims;
        
        public Action OnComplete;
        private Action _onceOnComplete;

        public List<MintPlayerMix> CurAnims => _anims;

        public bool HasPlaying => _curPlayingCount> 0;
            
        public void Init()
        {
            if (!_isInit)
            {
                _anims = new List<MintPlayerMix>();
                if (AnimConfig != null)
                {
                    _anims.AddRange(AnimConfig.CreateAnims());
                }
                else
                {
                    // Without a config, the serialized step objects are used directly rather than
                    // copied, so their Player and OnComplete are set on the serialized list
                    // itself.
                    _anims.AddRange(Anims);  
                }
                _curPlayingAnims = new List<MintPlayerMix>();
                foreach (var anim in _anims)
                {
                    if (anim.InitAnim(transform))
                    {
                        anim.OnComplete = OnAnimEnd;
                    }
                    else
                    {
                        // If a step fails to init, _isInit stays false, so playback calls return
                        // early and the next Init rebuilds _anims from scratch.
                        return;
                    }
                }
                _isInit = true;
            }
        }

        private void OnEnable()
        {
            if (IsAutoPlay)
            {
                StartAnim();
            }
        }

        private void OnDestroy()
        {
            if (_isInit)
            {
                foreach (var anim in _anims)
                {
                    anim.Player.Tween.Kill();
                }
            }
        }

        private void OnDisable()
        {
            if (_isInit)
            {
                PauseAnim();
            }
        }
        public void StartAnim(Action onceCallback)
        {
            _onceOnComplete = onceCallback;
            StartAnim();
        }
        
        /// <summary>
        /// 开始动画
        /// </summary>
        public void StartAnim()
        {
            // Init is idempotent, so calling it on every start is harmless. A failed init or an
            // empty step list leaves nothing to play.
            Init();
            if (!_isInit || _anims.Count == 0) return;

            _curIndex = 0;
            _curPlayingCount = 0;
            // Steps still playing from an earlier start are halted, so their ends cannot count
            // against the new run.
            foreach (var p in _curPlayingAnims)
            {
                p.Player.Tween.Pause();
            }
            _curPlayingAnims.Clear();
            ResetAnimState();
            NextAnim();
        }

        /// <summary>
        /// 暂停动画
        /// </summary>
        public void PauseAnim()
        {
            if (!_isInit) return;
            foreach (var p in _curPlayingAnims)
            {
                p.Player.Tween.Pause();
            }
        }
        
        /// <summary>
        /// 继续动画
        /// </summary>
        public void ResumeAnim()
        {
            if (!_isInit) return;
            foreach (var p in _curPlayingAnims)
            {
                p.Player.Tween.Resume();
            }
        }

        /// <summary>
        /// 恢复初始状态
        /// </summary>
        public void ResetAnimState()
        {
            if (!_isInit)
                Init();
            if (!_isInit) return;
            // Only the earliest step of each player type gets SetPlayTime(0). Later steps of the
            // same type are skipped, so they cannot overwrite what the first one sets.
            List<MintPlayerType> rewoundTypes = new List<MintPlayerType>();
            foreach (var item in _anims)
            {
                if (rewoundTypes.Contains(item.PlayerType))
                    continue;
                item.Player.Tween.SetPlayTime(0);
                rewoundTypes.Add(item.PlayerType);
            }
        }
        /// <summary>
        /// 停止动画
        /// </summary>
        public void StopAnim()
        {
            if (!_isInit) return;
            foreach (var p in _curPlayingAnims)
            {
                p.Player.Tween.Pause();
            }
            // Stop jumps to the end and completes at once, so both completion callbacks fire even
            // though no step finished.
            _curIndex = _anims.Count - 1;
            _curPlayingAnims.Clear();
            _curPlayingCount = 0;
            OnCompleteAnim();
        }

        private void OnAnimEnd()
        {
            // Example with steps A (IsSync), B and C. The first group is A and B, with count 2 and
            // _curIndex 1. When both end, _curIndex becomes 2 and C starts. When C ends, _curIndex
            // is 3, equal to Count, so the run loops or completes.
            _curPlayingCount--;
            if (_curPlayingCount == 0)
            {
                _curPlayingAnims.Clear();
                _curIndex++;
                if (_curIndex >= _anims.Count)
                {
                    if (IsLoop)
                    {
                        // Looping restarts without calling OnCompleteAnim, so neither callback
                        // fires between rounds.
                        StartAnim();
                    }
                    else
                    {
                        OnCompleteAnim();
                    }
                }
                else
                {
                    NextAnim();
                }
            }
        }
        
        private void OnCompleteAnim()
        {
            _curIndex = -1;
            // The once callback is cleared before it runs. A callback that calls StartAnim with a
            // new callback therefore keeps the new one.
            var callback = _onceOnComplete;
            _onceOnComplete = null;
            callback?.Invoke();
            OnComplete?.Invoke();
        }

        private void NextAnim()
        {
            _curPlayingCount++;
            _curPlayingAnims.Add(_anims[_curIndex]);
            _anims[_curIndex].Player.Tween.Start(0);
            // IsSync puts the following step in the same group. When the last step is sync,
            // _curIndex is stepped back so that OnAnimEnd's increment lands exactly on Count.
            if (_anims[_curIndex].IsSync)
            {
                _curIndex++;
                if (_curIndex >= _anims.Count)
                {
                    _curIndex--;
                    return;
                }
                NextAnim();
            }
        }
    }
}
