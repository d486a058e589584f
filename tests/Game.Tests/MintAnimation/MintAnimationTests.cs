/*
 * Tests the MintAnimation components, the MintAnimator step sequencer, the transform shortcut
 * methods and the ease functions. Time only moves when the inherited Run advances it by the given
 * seconds, so each assert checks a value at a known point in a tween. Make adds one component kind
 * to a new RectTransform object and returns a reader that maps the animated property to 0..1
 * progress, so one theory can cover every kind. Animator builds a three-step sequence that the
 * sequencer tests share. The timing asserts expect the components' default options to give a
 * linear tween of one second.
 */
using System;
using System.Collections.Generic;
using MintAnimation.Core;
using MintAnimation.Runtime.Components;
using MintAnimation.Runtime.Components.MintAnimation;
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.MintAnimation
{
    public class MintAnimationTests : EngineTest
    {
        /// <summary>
        /// Absolute tolerance for progress reads, which is 2% of the full range.
        /// </summary>
        private const float Tol = 0.02f;

        /// <summary>Adds the component of the kind, set to run from 0 to 10 (or 0 to 1), and returns its progress 0..1.</summary>
        private static Func<float> Make(string kind, GameObject go, out MintAnimBase anim)
        {
            // The cast only succeeds because the overload below creates the object with a
            // RectTransform; a plain GameObject would throw InvalidCastException here.
            var rt = (RectTransform)go.transform;
            switch (kind)
            {
                case "Position":
                    // IsLocal is set, so the reader uses localPosition; progress is x over the end
                    // x of 10.
                    var p = go.AddComponent<MintAnimPosition>();
                    (p.MintPlayer.IsLocal, p.MintPlayer.EndValue, anim) = (true, new Vector3(10, 0, 0), p);
                    return () => rt.localPosition.x / 10;
                case "AnchoredPos":
                    var a = go.AddComponent<MintAnimAnchoredPos>();
                    (a.MintPlayer.EndValue, anim) = (new Vector3(10, 0, 0), a);
                    return () => rt.anchoredPosition.x / 10;
                case "SizeDelta":
                    // The start is set to zero here, and the reader uses the y size over 10.
                    var s = go.AddComponent<MintAnimSizeDelta>();
                    (s.MintPlayer.StartValue, s.MintPlayer.EndValue, anim) = (Vector3.zero, new Vector3(10, 10, 0), s);
                    return () => rt.sizeDelta.y / 10;
                case "Scale":
                    // Only the end is set, and the theory expects a reading of 0 right after the
                    // start, so the default start must put z at 0.
                    var sc = go.AddComponent<MintAnimScale>();
                    (sc.MintPlayer.EndValue, anim) = (Vector3.one * 10, sc);
                    return () => rt.localScale.z / 10;
                case "Euler":
                    // Values between 0 and 90 degrees come back from localEulerAngles without
                    // wrapping, so z/90 is a clean 0..1 reading.
                    var e = go.AddComponent<MintAnimEuler>();
                    (e.MintPlayer.IsLocal, e.MintPlayer.EndValue, anim) = (true, new Vector3(0, 0, 90), e);
                    return () => rt.localEulerAngles.z / 90;
                case "Rotation":
                    // The reader uses world eulerAngles, which match the local angles because the
                    // object has no parent.
                    var r = go.AddComponent<MintAnimRotation>();
                    (r.MintPlayer.StartValue, r.MintPlayer.EndValue, anim) = (Quaternion.identity, Quaternion.Euler(0, 0, 90), r);
                    return () => rt.eulerAngles.z / 90;
                case "GraphicColor":
                    // The Image is added before the animator because the colour component needs a
                    // Graphic; without one it only logs an error, as a later test shows.
                    var image = go.AddComponent<Image>();
                    var c = go.AddComponent<MintAnimGraphicColor>();
                    (c.MintPlayer.StartValue, anim) = (Color.black, c);
                    // The start is black, and the theory expects the green channel to move from 0
                    // to 1.
                    return () => image.color.g;
                case "GraphicAlpha":
                    // No CanvasGroup is added here, so the reader calls GetComponent each time and
                    // expects the component to have supplied one.
                    var g = go.AddComponent<MintAnimGraphicAlpha>();
                    anim = g;
                    return () => go.GetComponent<CanvasGroup>().alpha;
                default:
                    // Covers "RendererColor" and any other kind string.
                    var renderer = go.AddComponent<SpriteRenderer>();
                    // The Sprites/Default shader is used so that the material has the _Color
                    // property the reader uses.
                    renderer.material = new Material(Shader.Find("Sprites/Default"));
                    var rc = go.AddComponent<MintAnimRendererColor>();
                    (rc.MintPlayer.StartValue, anim) = (Color.clear, rc);
                    return () => renderer.material.GetColor("_Color").a;
            }
        }

        /// <summary>
        /// Names the object after the kind and adds a RectTransform, which the cast in Make
        /// requires.
        /// </summary>
        private static Func<float> Make(string kind, out MintAnimBase anim) => Make(kind, new GameObject(kind, typeof(RectTransform)), out anim);

        [Theory]
        [InlineData("Position")]
        [InlineData("AnchoredPos")]
        [InlineData("SizeDelta")]
        [InlineData("Scale")]
        [InlineData("Euler")]
        [InlineData("Rotation")]
        [InlineData("GraphicColor")]
        [InlineData("GraphicAlpha")]
        [InlineData("RendererColor")]
        public void ComponentMovesItsPropertyFromStartToEndOverTheDuration(string kind)
        {
            var read = Make(kind, out var anim);
            int done = 0;
            anim.StartAnim(() => done++);
            Assert.Equal(0, read(), Tol);
            Run(0.5f);
            Assert.Equal(0.5f, read(), Tol);
            Assert.Equal(0, done);
            Run(0.6f);
            Assert.Equal(1, read(), Tol);
            Assert.Equal(1, done);
        }

        [Fact]
        public void OptionsAndStartValueChangedBetweenStartsApplyOnTheNextStart()
        {
            Make("Scale", out var anim);
            var scale = (MintAnimScale)anim;
            // These options are changed only between runs, and the asserts expect the changes to
            // apply on the next StartAnim.
            var options = anim.MintAnimation().TweenOptions;
            anim.StartAnim();
            Run(1.1f);
            options.IsFlip = true;
            options.Duration = 0.5f;
            // With IsFlip the tween runs from end to start. At 0.2 of 0.5 s it is 40% along, so
            // the scale is 10 - 0.4 * 10 = 6. After 0.6 s it has passed the end and rests at 0.
            anim.StartAnim();
            Assert.Equal(10, anim.transform.localScale.x, 0.1f);
            Run(0.2f);
            Assert.Equal(6, anim.transform.localScale.x, 0.2f);
            Run(0.4f);
            Assert.Equal(0, anim.transform.localScale.x, 0.1f);

            options.IsFlip = false;
            scale.MintPlayer.StartValue = Vector3.one * 8;
            // A new StartValue of 8 applies right away once the run is started.
            anim.StartAnim();
            Assert.Equal(8, anim.transform.localScale.x, 0.1f);
        }

        [Fact]
        public void AutoStartValueStartsFromTheCurrentValue()
        {
            var read = Make("Position", out var anim);
            // The tween starts from the current x of 6 rather than the configured start. Halfway
            // to 10 gives 8, which reads as 0.8.
            anim.MintAnimation().IsAutoStartValue = true;
            anim.transform.localPosition = new Vector3(6, 0, 0);
            anim.StartAnim();
            Run(0.5f);
            Assert.Equal(0.8f, read(), Tol);
        }

        [Fact]
        public void LoopCountRepeatsBeforeCompleting()
        {
            var read = Make("GraphicAlpha", out var anim);
            // Each loop takes one second. At 2.5 s the third loop is halfway (alpha 0.5) with no
            // callback. At 3.1 s the tween is done, with alpha 1 and one callback.
            anim.MintAnimation().TweenOptions.LoopCount = 3;
            int done = 0;
            anim.StartAnim(() => done++);
            Run(2.5f);
            Assert.Equal(0.5f, read(), Tol);
            Assert.Equal(0, done);
            Run(0.6f);
            Assert.Equal(1, done);
            Assert.Equal(1, read(), Tol);
        }

        [Fact]
        public void PauseHoldsResumeGoesOnAndStopEndsWithTheCallback()
        {
            var read = Make("GraphicAlpha", out var anim);
            int done = 0;
            anim.StartAnim(() => done++);
            Run(0.3f);
            // During the paused second the value stays at 0.3. After resuming, 0.3 s more brings
            // it to 0.6.
            anim.PauseAnim();
            Run(1f);
            Assert.Equal(0.3f, read(), Tol);
            anim.ResumeAnim();
            Run(0.3f);
            Assert.Equal(0.6f, read(), Tol);
            // Stop fires the callback at once and leaves the value where it is, not at the end.
            // Later time changes nothing.
            anim.StopAnim();
            Assert.Equal(1, done);
            Run(1f);
            Assert.Equal(0.6f, read(), Tol);
            Assert.Equal(1, done);

            // After the stop, setting the play time still sets progress directly.
            anim.SetPlayTime(0.25f);
            Assert.Equal(0.25f, read(), Tol);
        }

        [Fact]
        public void DestroyedComponentStopsItsTween()
        {
            Make("GraphicAlpha", out var anim);
            int done = 0;
            anim.StartAnim(() => done++);
            Run(0.3f);
            // Destroying the object mid-tween must stop it silently. Advancing time afterwards
            // must not fire the callback.
            UnityEngine.Object.Destroy(anim.gameObject);
            Run(1f);
            Assert.Equal(0, done);
        }

        [Fact]
        public void MissingComponentLogsAnErrorAndPlaysNothing()
        {
            var go = new GameObject("x");
            var anim = go.AddComponent<MintAnimGraphicColor>();
            int done = 0;
            anim.StartAnim(() => done++);
            // Even after a stop and a full duration, no callback fires, because nothing started.
            anim.StopAnim();
            Run(1.1f);
            Assert.Contains("Error: 缺少关键组件： Graphic", Logs);
            Assert.Equal(0, done);
        }

        /// <summary>
        /// Scale steps start from one and the other step types from zero. Every step is local and
        /// lasts one second.
        /// </summary>
        private static MintPlayerMix Step(MintPlayerType type, Vector3 end, bool sync = false) => new MintPlayerMix
        {
            PlayerType = type,
            StartV3 = type == MintPlayerType.Scale ? Vector3.one : Vector3.zero,
            EndV3 = end,
            IsLocal = true,
            IsSync = sync,
            TweenOptions = new MintTweenOptions(TweenType.Ui) { Duration = 1 },
        };

        private static MintAnimator Animator(out Transform t)
        {
            var go = new GameObject("animator");
            t = go.transform;
            var animator = go.AddComponent<MintAnimator>();
            // The position step is marked sync, so it plays together with the scale step that
            // follows. The euler step starts only once those have finished, and the full pass
            // takes two seconds.
            animator.Anims = new List<MintPlayerMix>
            {
                Step(MintPlayerType.Position, new Vector3(10, 0, 0), true),
                Step(MintPlayerType.Scale, Vector3.one * 2),
                Step(MintPlayerType.Euler, new Vector3(0, 0, 90)),
            };
            return animator;
        }

        [Fact]
        public void AnimatorPlaysStepsInOrderWithSyncStepsTogetherThenCompletes()
        {
            var animator = Animator(out var t);
            var calls = new List<string>();
            animator.OnComplete = () => calls.Add("complete");
            animator.StartAnim(() => calls.Add("once"));
            // At 0.5 s position and scale are both halfway (5 and 1.5), and the rotation has not
            // started.
            Run(0.5f);
            Assert.Equal(5, t.localPosition.x, 0.2f);
            Assert.Equal(1.5f, t.localScale.x, Tol);
            Assert.Equal(0, t.localEulerAngles.z, 0.1f);
            // At 1.5 s the first two steps are done and the rotation is halfway at 45, with no
            // callback yet.
            Run(1f);
            Assert.Equal(10, t.localPosition.x, 0.01f);
            Assert.Equal(2, t.localScale.x, 0.01f);
            Assert.Equal(45, t.localEulerAngles.z, 2f);
            Assert.Empty(calls);
            Assert.True(animator.HasPlaying);
            // At 2.1 s all steps are done. The StartAnim callback runs before OnComplete.
            Run(0.6f);
            Assert.Equal(90, t.localEulerAngles.z, 0.1f);
            Assert.Equal(new[] { "once", "complete" }, calls);

            // a new start rewinds the steps to their start values
            animator.StartAnim();
            Assert.Equal(0, t.localPosition.x, 0.01f);
            Assert.Equal(1, t.localScale.x, 0.01f);
        }

        [Fact]
        public void AnimatorStopFiresTheCallbacksAndHaltsTheSequence()
        {
            var animator = Animator(out var t);
            int done = 0;
            animator.StartAnim(() => done++);
            Run(0.5f);
            // Stopping at 0.5 s fires the callback once and ends the sequence. Position stays at
            // 5, and the rotation step never begins.
            animator.StopAnim();
            Assert.Equal(1, done);
            Assert.False(animator.HasPlaying);
            Run(3f);
            Assert.Equal(5, t.localPosition.x, 0.2f);
            Assert.Equal(0, t.localEulerAngles.z, 0.1f);
            Assert.Equal(1, done);
        }

        [Fact]
        public void AnimatorStartedAgainMidSequenceRunsTheWholeSequenceOnce()
        {
            var animator = Animator(out var t);
            int done = 0;
            animator.OnComplete = () => done++;
            animator.StartAnim();
            // Restarting here rewinds the sequence without firing OnComplete for the cut-off run.
            // After another 1.5 s the rotation is again halfway, and only the full restarted pass
            // completes once.
            Run(1.5f); // the last step is halfway
            animator.StartAnim();
            Run(1.5f);
            Assert.Equal(45, t.localEulerAngles.z, 2f);
            Assert.Equal(0, done);
            Run(0.6f);
            Assert.Equal(1, done);
        }

        [Fact]
        public void AnimatorLoopStartsAgainWithoutCompleting()
        {
            var animator = Animator(out var t);
            // One pass takes two seconds, so at 2.5 s the loop is half a second into its second
            // pass (x about 5). OnComplete never fires.
            animator.IsLoop = true;
            int done = 0;
            animator.OnComplete = () => done++;
            animator.StartAnim();
            Run(2.5f);
            Assert.Equal(0, done);
            Assert.Equal(5, t.localPosition.x, 0.5f);
        }

        [Fact]
        public void ConfigStepsAreClonedForEachAnimator()
        {
            var config = ScriptableObject.CreateInstance<MintAnimConfig>();
            config.Anims = new List<MintPlayerMix> { Step(MintPlayerType.Position, new Vector3(4, 0, 0)) };
            var first = new GameObject("a").AddComponent<MintAnimator>();
            var second = new GameObject("b").AddComponent<MintAnimator>();
            first.AnimConfig = second.AnimConfig = config;
            first.StartAnim();
            second.StartAnim();
            // Each animator plays its own copies of the config steps. The shared config entry
            // never gets a Player, and both animators still reach x = 4.
            Assert.NotSame(config.Anims[0], first.CurAnims[0]);
            Assert.NotSame(first.CurAnims[0], second.CurAnims[0]);
            Assert.Null(config.Anims[0].Player);
            Run(1.1f);
            Assert.Equal(4, first.transform.localPosition.x, 0.01f);
            Assert.Equal(4, second.transform.localPosition.x, 0.01f);
        }

        [Fact]
        public void TransformShortcutsMoveRotateAndScale()
        {
            var t = new GameObject("t").transform;
            var rt = (RectTransform)new GameObject("rt", typeof(RectTransform)).transform;
            var ui = (RectTransform)new GameObject("ui", typeof(RectTransform)).transform;
            ui.SetParent(new GameObject("parent", typeof(RectTransform)).transform);
            ui.anchorMin = ui.anchorMax = Vector2.zero;
            ui.anchoredPosition = new Vector2(0, 20); // anchored at the parent's corner: localPosition is (-50, -30)
            var plain = new GameObject("p").transform;
            plain.position = new Vector3(2, 0, 0);
            int done = 0;
            // OutCubic at t = 0.5 gives 1 - 0.5^3 = 0.875, so x is 8.75. The other shortcuts
            // default to linear here.
            t.MoveTo(Vector3.zero, new Vector3(10, 0, 0), 1, MintEaseMethod.OutCubic, true, () => done++);
            t.RotateTo(Vector3.zero, new Vector3(0, 0, 90), 1, callback: () => done++);
            t.ScaleTo(Vector3.one, Vector3.one * 3, 1, callback: () => done++);
            rt.MoveTo(Vector3.zero, new Vector3(0, 8, 0), 1, callback: () => done++);
            // This moves the world position and starts from the current value: 2 to 12 is 7 at
            // half time.
            plain.MoveTo(new Vector3(12, 0, 0), new MintTweenOptions(TweenType.Ui) { Duration = 1 }, false, () => done++);
            // The target is an anchoredPosition, and the move starts from the current anchored y
            // of 20. Halfway to 6 gives 13. This call has no callback, so five callbacks are
            // expected in all.
            ui.MoveTo(new Vector3(0, 6, 0), new MintTweenOptions(TweenType.Ui) { Duration = 1 });
            Run(0.5f);
            Assert.Equal(8.75f, t.localPosition.x, 0.2f);
            Assert.Equal(45, t.localEulerAngles.z, 2f);
            Assert.Equal(2, t.localScale.x, 0.05f);
            Assert.Equal(4, rt.anchoredPosition.y, 0.1f);
            Assert.Equal(7, plain.position.x, 0.2f);
            Assert.Equal(13, ui.anchoredPosition.y, 0.1f);
            Assert.Equal(0, done);
            Run(0.6f);
            Assert.Equal(5, done);
            // Exact Vector3 equality: at the end the shortcuts must land on the end values
            // exactly, not just close to them.
            Assert.Equal(new Vector3(10, 0, 0), t.localPosition);
            Assert.Equal(90, t.localEulerAngles.z, 0.1f);
            Assert.Equal(Vector3.one * 3, t.localScale);
            Assert.Equal(new Vector2(0, 8), rt.anchoredPosition);
            Assert.Equal(new Vector3(12, 0, 0), plain.position);
        }

        public static IEnumerable<object[]> AllEases()
        {
            // Feeds the theory with each member of the enum, so an added ease is tested at its
            // endpoints automatically.
            foreach (MintEaseMethod m in Enum.GetValues(typeof(MintEaseMethod))) yield return new object[] { m };
        }

        /// <summary>Values at half time of some eases.</summary>
        private static readonly Dictionary<MintEaseMethod, float> Middle = new Dictionary<MintEaseMethod, float>
        {
            [MintEaseMethod.Linear] = 0.5f, [MintEaseMethod.InQuad] = 0.25f, [MintEaseMethod.OutCubic] = 0.875f,
            [MintEaseMethod.InOutQuart] = 0.5f, [MintEaseMethod.InQuint] = 0.03125f, [MintEaseMethod.OutSine] = 0.7071f,
            [MintEaseMethod.InExpo] = 0.03125f, [MintEaseMethod.InCirc] = 0.1340f, [MintEaseMethod.OutBounce] = 0.765625f,
            [MintEaseMethod.InBounce] = 0.234375f, [MintEaseMethod.InOutBack] = 0.5f, [MintEaseMethod.InOutElastic] = 0.5f,
            [MintEaseMethod.InBack] = -0.0877f,
        };

        [Theory]
        [MemberData(nameof(AllEases))]
        public void EaseStartsAtZeroAndEndsAtOne(MintEaseMethod method)
        {
            Assert.Equal(0, MintEaseAction.GetEaseAction(method, 0), 0.001f);
            // Within 0.001, each listed ease must hit its half-time value, e.g. InQuad gives 0.5^2
            // = 0.25.
            if (Middle.TryGetValue(method, out var middle)) Assert.Equal(middle, MintEaseAction.GetEaseAction(method, 0.5f), 0.001f);
            Assert.Equal(1, MintEaseAction.GetEaseAction(method, 1), 0.001f);
        }
    }
}
