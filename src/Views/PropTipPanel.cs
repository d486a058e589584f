/*
 * Shows short tip messages in two independent channels, each with its own queue, lock, timer,
 * label and animator. A new message is queued and is shown at once when its channel is idle. When
 * the animation's completion callback runs, the lock clears and the next queued message is shown.
 * OnOpenView forwards a message passed to the view through the first channel's event.
 */
using System.Collections.Generic;
using System;
using Framework.Audio;
using Framework.Timer;
using Framework.Utils;
using IcecreamView;
using MintAnimation.Runtime.Components;
using TMPro;
using UnityEngine;

namespace Views {
public class PropTipPanel : IC_AbstractModule {
    [SerializeField] private MintAnimator _mintAnimator;
    [SerializeField] private MintAnimator _mint2Animator;
    [SerializeField] private TMP_Text _propText;
    [SerializeField] private TMP_Text _prop2Text;


    private bool _hasLock;
    /// <summary>
    /// Both channels use this as the delay before a playing tip may be cut short for a waiting one.
    /// </summary>
    private float _mintAnimatorDuration = .35f;
    private TimeHandler _timeHandler;
    private Queue<string> _propQueue = new Queue<string>();
    private Queue<string> _prop2Queue = new Queue<string>();
    private TimeHandler _timeHandler2;
    private bool _hasLock2;

    public override void OnOpenView(IC_ViewData msgData) {
        if(msgData != null && msgData.MsgCount > 0) {
            EventManager.Instance.SendEvent(UIEventId.OpenPropTip, msgData.GetValue<string>(0));
        }
    }
    [BindUIEvent(UIEventId.OpenPropTip)]
    private void OnPropTip(EventArg arg) {
        _propQueue.Enqueue(arg.GetValue<string>(0));
        if(!_hasLock) {
            CheckAndShow();
        } else {
            // While a tip is showing, the cut-off timer is restarted instead of showing the new
            // message.
            MinListener();
        }
    }

    [BindUIEvent(UIEventId.OpenPropTip2)]
    private void OnPropTip2(EventArg arg) {
        _prop2Queue.Enqueue(arg.GetValue<string>(0));
        if(!_hasLock2) {
            CheckAndShow2();
        } else {
            MinListener2();
        }
    }

    private void MinListener2() {
        _timeHandler2?.Kill();
        _timeHandler2 = GameUpdateMgr.Instance.CreateTimer(_mintAnimatorDuration, () => {
            if(_mint2Animator.HasPlaying && _prop2Queue.Count >= 1) {
                _mint2Animator.StopAnim();
            }
        });
    }

    private void CheckAndShow2() {
        if(_prop2Queue.Count > 0&& !_hasLock2) {
            _hasLock2 = true;
            _prop2Text.text = _prop2Queue.Dequeue();
            AudioManagerExtend.PlaySoundEffect(AudioManager.Instance, SeAudio.PropTip, volume: 0.5f);
            _mint2Animator.StartAnim(() => {
                _hasLock2 = false;
                CheckAndShow2();
            });
            MinListener2();
        }
    }

    private void CheckAndShow() {
        if(_propQueue.Count > 0 && !_hasLock) {
            // The lock is set before the animation starts so that messages arriving meanwhile only
            // queue; the completion callback clears it and shows the next one.
            _hasLock = true;
            _propText.text = _propQueue.Dequeue();
            AudioManagerExtend.PlaySoundEffect(AudioManager.Instance, SeAudio.PropTip, volume: 0.5f);
            _mintAnimator.StartAnim(() => {
                _hasLock = false;
                CheckAndShow();
            });
            MinListener();
        }
    }

    private void MinListener() {
        _timeHandler?.Kill();
        // Each call kills the pending timer, so the stop happens 0.35 seconds after the latest
        // show or arrival, and only if the animation is still playing with a message waiting.
        _timeHandler = GameUpdateMgr.Instance.CreateTimer(_mintAnimatorDuration, () => {
            if(_mintAnimator.HasPlaying && _propQueue.Count >= 1) {
                _mintAnimator.StopAnim();
            }
        });
    }
}
}
