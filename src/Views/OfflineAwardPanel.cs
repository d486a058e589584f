/*
 * Panel for the hang-up reward system. It shows the online and offline gold rates for the current
 * hang level, a live online timer and reward, a limited daily ad that raises the level, and a
 * button that collects the online reward. DoUpdate refreshes the live figures on every update
 * while the panel is open. RefreshText rebuilds the static labels after each change to the level
 * or the counts, and all figures are read from and saved to Account.Instance.AccountGameData.
 */
using System;
using Framework.UI;
using System.OfflineSystem;
using Framework.Audio;
using Framework.Save;
using Framework.Timer;
using Framework.Utils;
using Framework.Utils.Extend;
using Framework.Utils.SingletonTemplate;
using Framework.Utils.UITools;
using Game;
using Game.Component;
using IcecreamView;
using MintAnimation.Runtime.Components;
using Runtime.ADAggregator;
using Script.Core.Utils.Extend;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Unity.Mathematics;

namespace Views {
public class OfflineAwardPanel : IC_AbstractModule {
    [SerializeField] private Button _closeBtn;
    [SerializeField] private Button _getBtn;
    [SerializeField] private Button _upLevelBtn;
    [SerializeField] private GameSlider _upLevelSlider;

    [SerializeField] private TMP_Text _levelText;
    [SerializeField] private TMP_Text _award1Text;
    [SerializeField] private TMP_Text _award2Text;
    [SerializeField] private TMP_Text _onlineTimeText;
    [SerializeField] private TMP_Text _onlineAwardText;
    [SerializeField] private TMP_Text _upLevelText;
    [SerializeField] private TMP_Text _adUseCountText;
    [SerializeField] private GameObject _mask;

    private string award1text;
    private string award2text;

    public override void OnInitView() {
        _closeBtn.onClick.AddListener(ViewConnector.CloseView, SeAudio.Btn_Close);
        _getBtn.onClick.AddListener(OnClick_GetAward, SeAudio.Btn_Click);
        _upLevelBtn.onClick.AddListener(OnClick_UpLevel, SeAudio.Btn_Click);
    }

    public override void OnOpenView(IC_ViewData parameters) {
        _upLevelText.gameObject.SetActive(true);
        _upLevelSlider.gameObject.SetActive(false);
        _mask.SetActive(false);
        // Registered here and removed in OnCloseView, so the live updater runs only while the
        // panel is open; removed first so that opening the open panel again does not add it twice.
        GameUpdateMgr.Instance.RemoveUpdater(DoUpdate);
        GameUpdateMgr.Instance.AddUpdater(DoUpdate);
        // The text in the labels at the first open is kept as format templates for string.Format;
        // RefreshText overwrites that text, so a later open keeps the templates it has.
        award1text ??= _award1Text.text;
        award2text ??= _award2Text.text;
        RefreshText();
    }

    public override void OnCloseView() {
        GameUpdateMgr.Instance.RemoveUpdater(DoUpdate);
    }

    private void RefreshText() {
        _adUseCountText.text =
            $"今日可用：{Account.Instance.AccountGameData.CurHangUpLevelCount.Read}/{GameConstConfig.Instance.MaxHangUpLevelAdCount}";
        _levelText.text = $"LV：{Account.Instance.AccountGameData.HangLevel}";
        int curLevel = Account.Instance.AccountGameData.HangLevel;
        // Durations are held in minutes, so the maximum is multiplied by 60 for ShowSecondsTime; a
        // 30 minute cap becomes 1800 seconds formatted as a time.
        _award1Text.text = string.Format(award1text,
            Account.Instance.AccountGameData.OnlineAwardUnit(curLevel).ToString("F1"),
            NumberShowText.ShowSecondsTime(Account.Instance.AccountGameData.GetMaxOnlineDuration * 60));
        _award2Text.text = string.Format(award2text,
            Account.Instance.AccountGameData.OfflineAwardUnit().ToString("F1"),
            NumberShowText.ShowSecondsTime(Account.Instance.AccountGameData.GetMaxOfflineDuration * 60));
    }

    private void DoUpdate() {
        var curTotalOnlineDuration = Account.Instance.AccountGameData.GetCurTotalOnlineDuration();
        // Collecting is allowed once at least one minute has accrued; 0.5 minutes leaves the
        // button disabled.
        _getBtn.interactable = curTotalOnlineDuration >= 1;
        _onlineTimeText.text = "在线时长:" + NumberShowText.ShowSecondsTime((curTotalOnlineDuration * 60));
        _onlineAwardText.text =
            $"领取在线奖励\n<sprite name=xin><b>" + NumberShowText.ShowText(Account.Instance.AccountGameData.GetCurTotalOnlineAward()) +
            $"</b>";
    }

    /**
     * 点击了升级
     */
    private void OnClick_UpLevel() {
        // The daily count is checked, spent and saved before the ad plays, so a use is consumed
        // whatever the ad result is.
        if(Account.Instance.AccountGameData.CurHangUpLevelCount.Read <= 0) {
            UIManager.Instance.OpenPropTip("以达到今日最大观看次数，明天再试！");
            return;
        }

        Account.Instance.AccountGameData.CurHangUpLevelCount.Add(-1);
        Account.Instance.Save();

        ADManager.Instance.AsyncPlayAD(AD_Type.Rewarded, AD_SceneCode.HangUplevel, isSuccess => {
            if(isSuccess) {
                // Random.Range with int bounds excludes the upper bound, so the level gain is 1 to
                // 4.
                int hangLevel = UnityEngine.Random.Range(1, 5);
                // 升级总档
                Account.Instance.AccountGameData.RefreshOfflineAwardLog();
                // The clamp keeps the level between 1 and MaxHangUpLevel; with a maximum of 50,
                // level 48 plus 4 becomes 50.
                Account.Instance.AccountGameData.HangLevel = math.clamp(
                    Account.Instance.AccountGameData.HangLevel +
                    hangLevel, 1, GameConstConfig.Instance.MaxHangUpLevel);
                
                // 增加在线档
                Account.Instance.AccountGameData.OnlineAwardDuration.AddExtraTime(10f*60);
                Account.Instance.Save();
                // 播放动画
                _mask.SetActive(true);
                _upLevelSlider.Value = 0;
                _upLevelSlider.ToValue(1, 0.5f);
                _upLevelText.gameObject.SetActive(false);
                _upLevelSlider.gameObject.SetActive(true);
                GameUpdateMgr.Instance.CreateTimer(0.5f, () => {
                    // The spin count is 0.7 times the gain, truncated, plus one: gains of 1, 2, 3
                    // and 4 give 1, 2, 3 and 3. Only a gain of 4 picks the heavy vibration.
                    EventManager.Instance.SendEvent(UIEventId.AddScreenSpinEffect, (int)(hangLevel * 0.7f) + 1);
                    MgrMonoBase<GameManager>.Instance.Vibrator(hangLevel > 3 ? VibratorScale.HeavyLevel : VibratorScale.MediumLevel);
                    AudioManagerExtend.PlaySoundEffect(AudioManager.Instance, SeAudio.OverGame_History);
                    _mask.SetActive(false);
                    _upLevelText.text = $"随机等级： <color=yellow><b>+{hangLevel}</b></color>  在线时长: <color=yellow><b>+10分钟";
                    _upLevelText.gameObject.SetActive(true);
                    _upLevelSlider.gameObject.SetActive(false);
                    RefreshText();
                });
            }
            // Runs at once in both outcomes, so the lowered ad count is shown even when the ad
            // fails; the timer above refreshes again after the animation.
            RefreshText();
        });
    }

    /**
     * 领取在线奖励
     */
    private void OnClick_GetAward() {
        // The total is read first; the list and handler below are then reset and saved, so the
        // next collection counts from a new handler.
        double totalOnlineAward = Account.Instance.AccountGameData.GetCurTotalOnlineAward();
        EventManager.Instance.SendEvent(UIEventId.AddGoldUI, totalOnlineAward);
        Account.Instance.AccountGameData.OnlineAwardDurationList.Clear();
        Account.Instance.AccountGameData.OnlineAwardDuration = MgrBase<OfflineMgr>.Instance.CreateTimeHandler();
        Account.Instance.Save();
        AudioManagerExtend.PlaySoundEffect(AudioManager.Instance, SeAudio.OverGame_History);
        RefreshText();
    }
}
}
