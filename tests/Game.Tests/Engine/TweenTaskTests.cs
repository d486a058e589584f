using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
    public class TweenTaskTests : EngineTest
    {
        /// <summary>The pattern of CultivateLoadingPanel: a delay, then an awaited scale tween.</summary>
        [Fact]
        public void AwaitedDelayAndScaleTweenFinishAfterTheirGameTime()
        {
            var t = new GameObject("t").transform;
            float delayEnd = -1, tweenEnd = -1;
            async UniTask Play()
            {
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                delayEnd = Time.time;
                await t.DOScale(2f, 1f).SetEase(Ease.InSine).AsyncWaitForCompletion();
                tweenEnd = Time.time;
            }

            Play().Forget();
            Run(0.5f);
            Assert.InRange(delayEnd, 0.49f, 0.51f);
            Run(0.5f);
            Assert.InRange(t.localScale.x, 1.28f, 1.3f); // InSine at half time: 1 - cos(pi/4)
            Run(0.5f);
            Assert.Equal(Vector3.one * 2f, t.localScale);
            Run(1 / 30f);
            Assert.InRange(tweenEnd, 1.49f, 1.55f);
        }
    }
}
