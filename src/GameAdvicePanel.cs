/*
 * A panel that plays its animation when opened, then closes itself and runs the Action passed as
 * the first open parameter.
 */
using IcecreamView;
using MintAnimation.Runtime.Components;
using System;
using UnityEngine;

public class GameAdvicePanel : IC_AbstractModule
{
    [SerializeField] MintAnimator _animator;

    Action _onCallback = null;

    public override void OnInitView()
    {
        // Hooked once at init, so each later open reuses the same completion handler.
        _animator.OnComplete = OnComplete;
    }

    public override void OnOpenView(IC_ViewData parameters)
    {
        _onCallback = parameters.GetValue<Action>(0);
        _animator.StartAnim();
    }

    void OnComplete()
    {
        ViewConnector.CloseView();
        _onCallback();
    }

    public override void OnCloseView()
    {  

    }

    public override void OnDestroyView()
    {

    }
}
