/*
 * Game state for the room. On entry it preloads ads, assets and pooled objects, starts autosave
 * and makes sure GameScene is loaded. It then joins the game and closes the loading panel before
 * switching the room to StartGame. OnExit undoes the entry steps in roughly reverse order and
 * kills any scene loader it holds.
 */
using System;
using System.StateSystem;
using StateSystem.Loader;
using Cysharp.Threading.Tasks;
using Framework;
using Framework.Asset;
using Framework.Audio;
using Framework.FSMLite;
using Framework.GamePool.manager;
using Framework.Save;
using Framework.Timer;
using Framework.UI;
using Framework.Utils.SingletonTemplate;
using Game;
using IcecreamView;
using Script;
using Views;

namespace StateSystem.State
{
    public class StateRoom
        : StateMachine<System.StateSystem.GameState>
    {
        /// <summary>
        /// Group key shared by PoolObjectPreload and the KillForGroup call in OnExit; both must use
        /// the same value for the pooled room objects to be released.
        /// </summary>
        public static string RoomGroup = "ROOM_OBJECT_GROUP";

        protected override void OnEnter(params object[] args)
        {
            //加载AD
            Runtime.ADAggregator.ADManager.Instance.LoadAD(Runtime.ADAggregator.AD_Type.Rewarded);
            MgrBase<AssetManager>.Instance.LoadAssets<UnityEngine.Object>("Assets/GameRes/AutoSource/");
            PoolObjectPreload();
            //开启自动保存
            MgrMonoBase<GameManager>.Instance.StartAutoSave();
            LoadScene();
        }

        private SceneLoader _loader;

        /// <summary>
        /// When GameScene is already active, no loader is created and OnActived runs at once.
        /// Otherwise the loader is built without auto-activation, so OnLoading must call Active.
        /// </summary>
        private void LoadScene()
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name !=
                SceneName.GameScene.ToString())
            {
                UnityEngine.Debug.Log("进入Home，开始加载场景：" + SceneName.GameScene.ToString());
                _loader = new SceneLoader(SceneName.GameScene);
                _loader.BeginLoad(OnLoading, OnActived);
            }
            else
            {
                OnActived();
            }
        }

        /// <summary>
        /// SceneLoader reports exactly 1.0 once progress passes 0.9, and that is the signal to
        /// activate. Active then leads to OnActived through the loader's completion callback.
        /// </summary>
        private void OnLoading(float obj)
        {
            UnityEngine.Debug.Log("加载进度: " + obj);
            if (obj >= 1.0f)
            {
                //加载完成
                _loader.Active();
            }
        }

        private void OnActived()
        {
            //构建房间功能
            MgrBase<RoomManager>.Instance.JoinGame();

            UIManagerExtend.CloseLoading(UIManager.Instance, () =>
            {
                // The room state switches to StartGame only after the loading panel has finished
                // closing.
                MgrBase<RoomManager>.Instance.SetGameState(Game.GameState.StartGame);
            });
        }

        #region 资源预加载

        private void PoolObjectPreload()
        {
            MgrMonoBase<GamePoolManager>.Instance.LoadPoolObjects("UI/", RoomGroup);
            MgrMonoBase<GamePoolManager>.Instance.LoadPoolObjects("Object/", RoomGroup);
        }

        #endregion

        protected override void OnExit()
        {
            MgrMonoBase<GamePoolManager>.Instance.KillForGroup(RoomGroup);
            //关闭自动保存
            MgrMonoBase<GameManager>.Instance.EndAutoSave();
            MgrBase<Account>.Instance.Save();
            MgrBase<AssetManager>.Instance.UnLoadAssets("Assets/GameRes/AutoSource/");
            // _loader is null when no scene load was started.
            _loader?.Kill();
        }
    }
}
