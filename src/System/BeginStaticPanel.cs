/*
 * Drives the startup screen shown before the game proper: a single instance loaded from Resources
 * that switches between an asset-update view and a login view and is then torn down. Create must
 * run first, because every other static method returns silently while no instance exists.
 * ShowMessage and OnMessage reuse the update view for status text, ShowLoginBtn installs the login
 * button's handler, and ClosePanelForAnim plays the door clip and then releases the panel once the
 * clip's length has passed, which also unloads unused assets.
 */
using Script.Core.Utils.Extend;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace System
{
    /// <summary>
    /// 游戏启动的静态界面
    /// </summary>
    public class BeginStaticPanel : MonoBehaviour
    {
        /// <summary>
        /// Resources path of the prefab, which must carry a BeginStaticPanel component at its root.
        /// </summary>
        private static readonly string BeginStaticPanelPath = "BeginStaticPanel";
        private static BeginStaticPanel _instance;
        [SerializeField]
        private Button _tapLoginBtn;
        [SerializeField]
        private Button _yongTipBtn;
        [SerializeField]
        private GameObject _updaterRoot; //资源更新的父节点
        [SerializeField]
        private GameObject _loginRoot; //登陆界面的父节点
        [SerializeField]
        private global::Game.Component.GameSlider _gameSlider; //游戏的加载进度
        [SerializeField]
        private GameObject _gameLoading; //游戏的加载进度
        [SerializeField]
        private UnityEngine.UI.Text _loadText; //游戏的加载进度
        [SerializeField]
        private UnityEngine.UI.Text _loadProgressText; //游戏的加载进度
        [SerializeField]
        private Animation _openAnim;

        /// <summary>
        /// 创建
        /// </summary>
        public static void Create()
        {
            // A second Create call is ignored, so the panel is never built twice.
            if (_instance != null)
                return;

            _instance = Instantiate(UnityEngine.Resources.Load<BeginStaticPanel>(BeginStaticPanelPath));
            // The tip listener is added only once, here, so it cannot stack up on the button.
            _instance._yongTipBtn.onClick.AddListener(_instance.ShowYongTip);
            ShowAssetUpdater();
        }

        /// <summary>
        /// 释放界面
        /// </summary>
        public static void ReleasePanel()
        {
            if (_instance == null)
                return;
            Destroy(_instance.gameObject);
            UnityEngine.Resources.UnloadUnusedAssets();
            // Clearing the reference lets a later Create load a fresh panel; until then every show
            // method is a no-op.
            _instance = null;
        }

        //切换界面到资源更新
        public static void ShowAssetUpdater()
        {
            if (_instance == null)
                return;
            _instance._updaterRoot.gameObject.SetActive(true);
            _instance._loginRoot.gameObject.SetActive(false);
        }

        //切换到登陆界面状态，显示登陆的按钮
        public static void ShowLoginBtn(UnityEngine.Events.UnityAction callback)
        {
            if (_instance == null)
                return;

            // Old listeners are removed first, so repeated calls leave only the latest callback on
            // the button.
            _instance._tapLoginBtn.onClick.RemoveAllListeners();
            _instance._tapLoginBtn.onClick.AddListener(callback);
            _instance._updaterRoot.gameObject.SetActive(false);
            _instance._loginRoot.gameObject.SetActive(true);
        }

        private void ShowYongTip()
        {
        }

        public static void OnMessage(string str)
        {
            if (_instance == null)
                return;

            _instance._updaterRoot.gameObject.SetActive(true);
            _instance._loginRoot.gameObject.SetActive(false);

            // Unlike ShowMessage, this shows the tip button and the loading object in place of the
            // slider, so text is shown without a progress value.
            _instance._tapLoginBtn.gameObject.SetActive(false);
            _instance._yongTipBtn.gameObject.SetActive(true);

            _instance._gameSlider.gameObject.SetActive(false);
            _instance._gameLoading.gameObject.SetActive(true);

            _instance._loadText.text = str;
        }

        /// <summary>
        /// 显示资源的更新消息
        /// </summary>
        /// <param name="str"></param>
        /// <param name="progress"></param>
        public static void ShowMessage(string str, float progress)
        {
            if (_instance == null)
                return;

            _instance._updaterRoot.gameObject.SetActive(true);
            _instance._loginRoot.gameObject.SetActive(false);

            _instance._tapLoginBtn.gameObject.SetActive(false);
            _instance._yongTipBtn.gameObject.SetActive(false);

            _instance._gameSlider.gameObject.SetActive(true);
            _instance._gameLoading.gameObject.SetActive(false);
            _instance._loadText.text = str;
            _instance._gameSlider.Progress = progress;
            // A null result from ToPercentageString falls back to an empty label.
            _instance._loadProgressText.text = progress.ToPercentageString() ?? "";
        }

        /// <summary>
        /// 显示消息弹窗
        /// </summary>
        /// <param name="str"></param>
        public static void ShowMessageBox(string str, Action callback)
        {
            if (_instance == null)
                return;
        }

        public static void ClosePanelForAnim()
        {
            if (_instance == null)
                return;
            // The Animation must hold a clip named door, and that clip's length sets the release
            // timer.
            var clip = _instance._openAnim.GetClip("door");
            _instance._openAnim.Play(clip.name);
            Framework.Timer.GameUpdateMgr.Instance.CreateTimer(clip.length, () =>
            {
                // ReleasePanel checks _instance again, so if the panel was already released in the
                // meantime, this timer does nothing.
                ReleasePanel();
            });
        }
    }
}
