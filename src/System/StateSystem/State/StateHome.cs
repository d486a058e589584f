/*
 * Home-screen game state: on entry it swaps the splash panel for the home view and lobby music,
 * clears camera effects and starts auto-save, which OnExit stops, so auto-save runs only while
 * this state is active. The offline tip opens only before offline income has been checked and when
 * offline time exceeds zero.
 */
using System.OfflineSystem;
using Framework.Audio;
using Framework.FSMLite;
using Framework.UI;

namespace System.StateSystem.State
{
    /// <summary>
    /// 主页状态：关闭闪屏，打开主页与大厅音乐，开启自动保存，检查离线收益
    /// </summary>
    public class StateHome : StateMachine<GameState>
    {
        protected override void OnEnter(params object[] args)
        {
            BeginStaticPanel.ClosePanelForAnim();
            UIManager.Instance.OpenView("HomePanel");
            AudioManager.Instance.PlayBGM(BgmAudio.LobbyBgm);
            CameraEffectUtils.Instance.ClearAllEffect();
            GameManager.Instance.StartAutoSave();
            if (!GameManager.Instance.HasCheckOffline && OfflineMgr.Instance.OfflineTimeSpan > TimeSpan.Zero)
            {
                UIManager.Instance.OpenView("OfflineTipPanel");
            }
        }

        protected override void OnExit()
        {
            GameManager.Instance.EndAutoSave();
        }
    }
}
