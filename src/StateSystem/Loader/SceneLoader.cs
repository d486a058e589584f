/*
 * Loads one scene through YooAsset and passes progress and completion to the caller's callbacks.
 * BeginLoad starts the load and registers OnUpdate with GameUpdateMgr, which polls progress each
 * frame until it reaches 0.9. Active then stops that polling, activates the scene and starts a
 * timer whose check can finish early. Completion reaches the caller through OnActive, and Kill
 * removes the timer, the updater and the scene handle.
 */
using System;
using Framework.Timer;
using UnityEngine.SceneManagement;
using YooAsset;
using UnityEngine;

namespace StateSystem.Loader
{
    public class SceneLoader : ILoader
    {
        private readonly string _targetScene;
        private SceneHandle _asyncLoader;
        private Action _onComplete;
        private Action<float> _onLoading;
        private TimeHandler _actionTimer;

        public bool IsAutoLoad;

        /// <summary>
        /// Takes a full asset location as given; IsAutoLoad stays false, so the caller must call
        /// Active itself.
        /// </summary>
        public SceneLoader(string targetScene)
        {
            _targetScene = targetScene;
        }
        
        public SceneLoader(SceneName targetScene, bool isAutoLoad = false)
        {
            IsAutoLoad = isAutoLoad;
            // For example, SceneName.GameScene becomes Assets/GameRes/Scenes/GameScene.unity.
            _targetScene = "Assets/GameRes/Scenes/" + targetScene.ToString() +".unity";
            Debug.Log("准备进入Scene： " + _targetScene);
        }

        public void BeginLoad(Action<float> onLoading, Action onComplete)
        {
            _onLoading = onLoading;
            _onComplete = onComplete;
            _asyncLoader = YooAssets.LoadSceneAsync(_targetScene, LoadSceneMode.Single, LocalPhysicsMode.None, false);
            GameUpdateMgr.Instance.AddUpdater(OnUpdate, GameUpdateMgr.UpdaterType.Update);
        }

        /// <summary>
        /// OnUpdate is unregistered first, so calling Active before progress reaches 0.9 stops any
        /// further progress reports.
        /// </summary>
        public void Active()
        {
            Debug.Log("ActiveScene");
            GameUpdateMgr.Instance.RemoveUpdater(OnUpdate, GameUpdateMgr.UpdaterType.Update);
            _actionTimer = GameUpdateMgr.Instance.CreateTimer(3, OnActive, CheckActiveState);
            _asyncLoader.ActivateScene();
        }

        /// <summary>
        /// Ends the wait early once the handle reports full progress, and kills the timer so it
        /// does not keep running.
        /// </summary>
        private void CheckActiveState(float obj)
        {
            if (_asyncLoader.Progress >= 1f)
            {
                _actionTimer.Kill();
                OnActive();
            }
        }

        /// <summary>
        /// _onComplete is cleared before it is invoked, so the caller's callback runs at most once
        /// even when both the timer and CheckActiveState reach this method.
        /// </summary>
        private void OnActive()
        {
            var action = _onComplete;
            _onComplete = null;
            action?.Invoke();
        }

        private void OnUpdate()
        {
            var progress = _asyncLoader.Progress;
            // Progress at or above 0.9 counts as loaded and is reported as 1.0. For example, 0.5
            // is passed through unchanged, while 0.93 becomes 1.0 and polling stops.
            if (progress >= 0.9f)
            {
                GameUpdateMgr.Instance.RemoveUpdater(OnUpdate, GameUpdateMgr.UpdaterType.Update);
                _onLoading?.Invoke(1.0f);
                if (IsAutoLoad)
                {
                    Active();
                }
            }
            else
            {
                _onLoading?.Invoke(progress);
            }
        }

        private bool _isKill = false;
        
        /// <summary>
        /// The _isKill flag makes repeat calls return at once; the timer is null-checked because it
        /// only exists after Active has run.
        /// </summary>
        public void Kill()
        {
            if (_isKill)
            {
                return;
            }

            _isKill = true;
            _actionTimer?.Kill();
            GameUpdateMgr.Instance.RemoveUpdater(OnUpdate, GameUpdateMgr.UpdaterType.Update);

            _asyncLoader.UnloadAsync();
        }
    }
}
