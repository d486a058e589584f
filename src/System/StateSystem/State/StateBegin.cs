using System.AudioHandler;
using Framework.Asset;
using Framework.Audio;
using Framework.FSMLite;
using Framework.UI;
using Framework.UI.SystemUI.Script;
using IcecreamView;
using Runtime.ADAggregator;

namespace System.StateSystem.State
{
    /// <summary>
    /// 启动状态：闪屏，依次启动资源、界面、账号、音频与配表，同步时间，注册脚本，
    /// 播放健康游戏忠告后显示登录按钮
    /// </summary>
    public class StateBegin : StateMachine<GameState>
    {
        /// <summary>
        /// Startup steps run in order behind a splash panel whose progress rises from 0 to 0.9. The
        /// remaining steps continue in OnTimeReady after the time sync, and in OnAdviceDone after
        /// the advice panel.
        /// </summary>
        protected override void OnEnter(params object[] args)
        {
            BeginStaticPanel.Create();
            BeginStaticPanel.ShowMessage("加载资源", 0f);
            AssetManager.Instance.Rouse();
            BeginStaticPanel.ShowMessage("加载界面", 0.2f);
            // Only the access is needed here; the value is discarded.
            _ = UIManager.Instance;
            BeginStaticPanel.ShowMessage("读取存档", 0.4f);
            // Saved system settings supply the three audio volumes passed to the audio manager
            // below.
            var system = Account.Instance.AccountSystemData;
            BeginStaticPanel.ShowMessage("加载音频", 0.6f);
            AudioManager.Instance.Init(new AudioSourceHandler("Assets/GameRes/Sound"), system.BGMValue, system.BSEValue, system.SEValue);
            BeginStaticPanel.ShowMessage("加载配置", 0.8f);
            RofManagerConfig.Instance.Rouse();
            BeginStaticPanel.ShowMessage("同步时间", 0.9f);
            // Work that needs the synced time goes in OnTimeReady, which is passed as the
            // callback.
            GameManager.Instance.InitSystemTime(OnTimeReady);
        }

        private void OnTimeReady()
        {
            BeginStaticPanel.ShowMessage("加载完成", 1f);
            GameManager.Instance.ScriptRegist();
            GameManager.Instance.Inited();
            ADManager.Instance.SetGlobalListeners(GameManager.Instance.OnAdMask, GameManager.Instance.OnGlobalVideoAdComplete);
            // The (Action) cast is needed to pass a method group as an object argument. It makes
            // OnAdviceDone the view data's first value.
            SystemUIMgr.Instance.OpenView(SystemUIMgr.GameAdvicePanel, new IC_ViewData((Action)OnAdviceDone));
        }

        private void OnAdviceDone()
        {
            // The system UI is released before the login button is shown.
            SystemUIMgr.ReleaseSystem();
            // Pressing login moves the runner to GameCertification, which ends this state.
            BeginStaticPanel.ShowLoginBtn(() => stateMachineRunner.OpenState(GameState.GameCertification));
        }

        protected override void OnExit()
        {
        }
    }
}
