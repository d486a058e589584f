/*
 * Runs registered per-frame callbacks and timers from one Update method. Each Update runs the
 * Always callbacks, then the Update callbacks only while Time.timeScale is above zero, then ticks
 * every timer with Time.deltaTime, and finally drops timers whose IsAlive is false. Every callback
 * goes through Run, so one that throws is logged and the rest still run. Each list is copied with
 * ToArray before it is walked, so callbacks may add or remove updaters and create timers during
 * the frame.
 */
using System;
using System.Collections.Generic;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

namespace Framework.Timer
{
    /// <summary>
    /// 统一的帧更新与计时器管理
    /// </summary>
    public class GameUpdateMgr : MgrMonoBase<GameUpdateMgr>
    {
        /// <summary>
        /// Update：游戏暂停（timeScale 为 0）时不执行；Always：每帧都执行
        /// </summary>
        public enum UpdaterType
        {
            Update,
            Always
        }

        private readonly Dictionary<UpdaterType, List<Action>> _updaters = new Dictionary<UpdaterType, List<Action>>
        {
            { UpdaterType.Update, new List<Action>() },
            { UpdaterType.Always, new List<Action>() }
        };

        private readonly List<TimeHandler> _timers = new List<TimeHandler>();

        protected override void InitMgr()
        {
        }

        public void AddUpdater(Action updater, UpdaterType type = UpdaterType.Update)
        {
            _updaters[type].Add(updater);
        }

        public void RemoveUpdater(Action updater, UpdaterType type = UpdaterType.Update)
        {
            // List.Remove takes out only the first matching delegate, so an updater added twice
            // must be removed twice.
            _updaters[type].Remove(updater);
        }

        /// <summary>
        /// 创建计时器：每帧以 0~1 的进度回调 progress，满 seconds 秒后回调 onComplete
        /// </summary>
        public TimeHandler CreateTimer(float seconds, Action onComplete, Action<float> progress = null)
        {
            var handler = new TimeHandler(seconds, onComplete, progress);
            _timers.Add(handler);
            return handler;
        }

        private void Update()
        {
            // Because of the snapshot, an updater added during this loop first runs next frame,
            // and one removed during it still runs this frame.
            foreach (var updater in _updaters[UpdaterType.Always].ToArray())
            {
                Run(updater);
            }

            if (Time.timeScale > 0)
            {
                foreach (var updater in _updaters[UpdaterType.Update].ToArray())
                {
                    Run(updater);
                }
            }

            foreach (var timer in _timers.ToArray())
            {
                // Time.deltaTime is scaled, so while timeScale is 0 the timers receive zero time
                // and stand still.
                Run(() => timer.Tick(Time.deltaTime));
            }

            // Timers created by this frame's callbacks were not in the snapshot; they are still
            // alive, so they are kept and first tick next frame.
            _timers.RemoveAll(t => !t.IsAlive);
        }

        /// <summary>
        /// 单个回调出错不影响其他回调
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
