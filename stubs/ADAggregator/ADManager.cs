// Stand-in for the ad aggregator SDK (Runtime.ADAggregator): no ads are served; loading is logged, a rewarded video reports "watched" after a short wait of game time, to its caller and to the global listeners.
using System;
using UnityEngine;

namespace Runtime.ADAggregator
{
    public enum AD_Type
    {
        Rewarded
    }

    public class ADManager
    {
        /// <summary>Seconds of game time a rewarded video "plays".</summary>
        public const float PlaySeconds = 1f;

        public static ADManager Instance { get; } = new ADManager();

        /// <summary>Counts engine resets: a video begun before a reset never reports.</summary>
        private int _world;

        /// <summary>The game's global listeners: the ad mask (true while a video plays) and each video's result.</summary>
        private Action<bool> _onMask, _onVideoComplete;

        private ADManager() => EngineLoop.OnReset += () =>
        {
            _world++;
            _onMask = _onVideoComplete = null;
        };

        public void LoadAD(AD_Type type) => Debug.Log("ad loaded: " + type);

        public void SetGlobalListeners(Action<bool> onMask, Action<bool> onVideoComplete)
        {
            _onMask = onMask;
            _onVideoComplete = onVideoComplete;
        }

        /// <summary>Plays the ad for the scene; the callback gets true once it has been watched.</summary>
        public void AsyncPlayAD(AD_Type type, string sceneCode, Action<bool> callback)
        {
            Debug.Log($"ad playing: {type} {sceneCode}");
            _onMask?.Invoke(true);
            float left = PlaySeconds;
            int world = _world;
            Action hook = null;
            hook = () =>
            {
                left -= Time.deltaTime;
                if (left > 0 && world == _world) return;
                EngineLoop.RemoveUpdateHook(hook);
                if (world != _world) return;
                Debug.Log($"ad watched: {type} {sceneCode}");
                _onMask?.Invoke(false);
                _onVideoComplete?.Invoke(true);
                callback?.Invoke(true);
            };
            EngineLoop.AddUpdateHook(hook);
        }
    }
}
