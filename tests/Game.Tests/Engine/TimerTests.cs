/*
 * Checks GameUpdateMgr timers and per-frame updaters by stepping game time. The counts show Run
 * advancing in frames of 1/30 second. Timers report progress each frame and complete once, while
 * killed or paused timers do not complete. Normal updaters stop under a zero time scale, while
 * Always ones keep running.
 */
using System.Collections.Generic;
using Framework.Timer;
using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
    public class TimerTests : EngineTest
    {
        [Fact]
        public void TimerReportsRisingProgressAndCompletesAfterItsSeconds()
        {
            var progress = new List<float>();
            int done = 0;
            var timer = GameUpdateMgr.Instance.CreateTimer(1f, () => done++, progress.Add);
            // 29 frames leave the 1-second timer short; the 30th frame completes it, with one
            // progress report per frame.
            Run(29 / 30f);
            Assert.Equal(0, done);
            Assert.True(timer.IsPlaying);
            Run(1 / 30f);
            Assert.Equal(1, done);
            Assert.True(timer.IsDone);
            Assert.Equal(30, progress.Count);
            for (int i = 1; i < progress.Count; i++) Assert.True(progress[i] > progress[i - 1]);
            Assert.Equal(1f, progress[^1]);
            // A further second adds no second call, because the timer completes only once.
            Run(1f);
            Assert.Equal(1, done);
        }

        [Fact]
        public void KilledOrPausedTimerDoesNotComplete()
        {
            int done = 0;
            var killed = GameUpdateMgr.Instance.CreateTimer(0.5f, () => done++);
            var paused = GameUpdateMgr.Instance.CreateTimer(0.5f, () => done += 10);
            Run(0.2f);
            killed.Kill();
            paused.Pause(true);
            Run(1f);
            Assert.Equal(0, done);
            // After Kill, the timer counts as neither playing nor done.
            Assert.False(killed.IsPlaying || killed.IsDone);
            paused.Pause(false);
            // Paused time does not count: 0.2 seconds before the pause plus 0.3 after reaches the
            // 0.5-second length.
            Run(0.3f);
            Assert.Equal(10, done);
        }

        [Fact]
        public void UpdatersRunEachFrameUntilRemovedAndOnlyAlwaysRunsWhilePaused()
        {
            int update = 0, always = 0;
            void OnUpdate() => update++;
            void OnAlways() => always++;
            GameUpdateMgr.Instance.AddUpdater(OnUpdate);
            GameUpdateMgr.Instance.AddUpdater(OnAlways, GameUpdateMgr.UpdaterType.Always);
            Run(0.5f);
            // Half a second at 30 frames a second gives 15 calls to each updater.
            Assert.Equal((15, 15), (update, always));
            Time.timeScale = 0;
            Run(0.5f);
            // With timeScale at 0, only the Always updater advances, from 15 to 30.
            Assert.Equal((15, 30), (update, always));
            // The scale is restored before the last run, so the unchanged counts come from removal
            // alone and not from the pause.
            Time.timeScale = 1;
            GameUpdateMgr.Instance.RemoveUpdater(OnUpdate);
            GameUpdateMgr.Instance.RemoveUpdater(OnAlways, GameUpdateMgr.UpdaterType.Always);
            Run(0.5f);
            Assert.Equal((15, 30), (update, always));
        }
    }
}
