/*
 * Extension methods that start one-off MintAnimation tweens on transforms. Each method builds a
 * player with explicit start and end values, binds it to the transform with Init, appends the
 * optional callback to completion, then starts the tween and returns it. Overloads that take a
 * duration and ease build their options from the tween type, while the others take prebuilt
 * options and read the start from the transform. RectTransform overloads drive the anchored
 * position.
 */
using MintAnimation.Core;
using MintAnimation.Runtime.Core.MintAnim;
using System;
using UnityEngine;
using UnityEngine.UI;

public static class TransformExtendUI
{
    public static MintTween MoveTo(this Transform transform, Vector3 startPos, Vector3 endPos, float duration, MintEaseMethod easeMethod = default, bool isLocal = false, Action callback = null, TweenType tweenType = TweenType.Ui)
    {
        // IsAutoStartValue is false on every player here, so the start is the value placed in
        // StartValue and not one the player reads itself.
        MintPlayerPosition player = new MintPlayerPosition
        {
            StartValue = startPos,
            EndValue = endPos,
            TweenOptions = new MintTweenOptions(tweenType)
            {
                Duration = duration,
                EaseType = easeMethod,
            },
            IsLocal = isLocal,
            IsAutoStartValue = false,
        };
        // Init runs before player.Tween is read, in the same order in every method here.
        player.Init(transform);

        // Combining a null callback leaves OnComplete unchanged, so leaving it out is allowed.
        player.Tween.OnComplete += callback;
        player.Tween.Start();
        return player.Tween;
    }

    public static MintTween MoveTo(this Transform transform, Vector3 endPos, MintTweenOptions tweenOptions,bool isLocal = false, Action callback = null)
    {
        // The start is read from the transform at call time. For example, a child at local (1,0,0)
        // under an unrotated, unscaled parent at (5,0,0) starts from (1,0,0) when isLocal is true,
        // otherwise from (6,0,0).
        MintPlayerPosition player = new MintPlayerPosition
        {
            StartValue = isLocal?transform.localPosition:transform.position,
            EndValue = endPos,
            TweenOptions = tweenOptions,
            IsLocal = isLocal,
            IsAutoStartValue = false,
        };
        player.Init(transform);

        player.Tween.OnComplete += callback;
        player.Tween.Start();
        return player.Tween;
    }

    /// <summary>
    /// The RectTransform overload shadows the Transform one for UI objects and drives the anchored
    /// position through MintPlayerAnchoredPos, so StartValue is the current anchoredPosition.
    /// </summary>
    public static MintTween MoveTo(this RectTransform transform, Vector3 endPos, MintTweenOptions tweenOptions,bool isLocal = false, Action callback = null )
    {
        // anchoredPosition is a Vector2 and widens to a Vector3 with z = 0, so (10, 20) becomes
        // (10, 20, 0).
        MintPlayerAnchoredPos player = new MintPlayerAnchoredPos
        {
            StartValue = transform.anchoredPosition,
            EndValue = endPos,
            TweenOptions = tweenOptions,
            IsLocal = isLocal,
            IsAutoStartValue = false,
        };
        player.Init(transform);

        player.Tween.OnComplete += callback;
        player.Tween.Start();
        return player.Tween;
    }

    public static MintTween RotateTo(this Transform transform, Vector3 startEuler, Vector3 endEuler, float duration, MintEaseMethod easeMethod = default, bool isLocal = false, Action callback = null, TweenType tweenType = TweenType.Ui)
    {
        // Start and end are given as Euler angles, not quaternions.
        MintPlayerEuler player = new MintPlayerEuler
        {
            StartValue = startEuler,
            EndValue = endEuler,
            TweenOptions = new MintTweenOptions(tweenType)
            {
                Duration = duration,
                EaseType = easeMethod,
            },
            IsLocal = isLocal,
            IsAutoStartValue = false,
        };
        player.Init(transform);
        player.Tween.OnComplete += callback;
        player.Tween.Start();
        return player.Tween;
    }

    public static MintTween ScaleTo(this Transform transform,Vector3 startScale,Vector3 endScale,float duration,MintEaseMethod easeMethod = default, bool isLocal = false, Action callback = null, TweenType tweenType = TweenType.Ui)
    {
        MintPlayerScale player = new MintPlayerScale()
        {
            StartValue = startScale,
            EndValue = endScale,
            TweenOptions = new MintTweenOptions(tweenType)
            {
                Duration = duration,
                EaseType = easeMethod,
            },
            IsLocal = isLocal,
            IsAutoStartValue = false,
        };
        player.Init(transform);
        player.Tween.OnComplete += callback;
        player.Tween.Start();
        return player.Tween;
    }

    public static MintTween MoveTo(this RectTransform transform, Vector3 startPos, Vector3 endPos,float duration, MintEaseMethod easeMethod = default, bool isLocal = false, Action callback = null,TweenType tweenType = TweenType.Ui)
    {
        // Overload choice follows the static type, so a RectTransform held in a Transform variable
        // gets the position player instead of this one.
        MintPlayerAnchoredPos player = new MintPlayerAnchoredPos
        {
            StartValue = startPos,
            EndValue = endPos,
            TweenOptions = new MintTweenOptions(tweenType)
            {
                Duration = duration,
                EaseType = easeMethod,
            },
            IsLocal = isLocal,
            IsAutoStartValue = false,
        };
        player.Init(transform);
        player.Tween.OnComplete += callback;
        player.Tween.Start();
        return player.Tween;
    }
}
