using System;
using System.OfflineSystem;
using Framework.Audio;
using Framework.Utils;
using Framework.Utils.Extend;
using Framework.Utils.SingletonTemplate;
using Framework.Utils.UITools;
using IcecreamView;
using TMPro;
using Script.Core.Utils.Extend;
using UnityEngine.UI;
using Unity.Mathematics;
using UnityEngine;

namespace Views {
/// <summary>
/// Tip shown after returning from offline, listing the time away and the reward.
/// </summary>
public class OfflineTipPanel : IC_AbstractModule {
    [SerializeField] private TMP_Text _content;
    [SerializeField] private Button _getBtn;
    private string _contentText;
    public override void OnInitView() {
        _getBtn.onClick.AddListener(OnClick_GetAward, SeAudio.Btn_Click);
    }

    public override void OnOpenView(IC_ViewData parameters) {
        var offlineTimeSpan = MgrBase<OfflineMgr>.Instance.OfflineTimeSpan;
        double offlineSeconds = offlineTimeSpan.TotalSeconds;
        double offlineMinutes = offlineTimeSpan.TotalMinutes;
        double offlineAwardTotal = Account.Instance.AccountGameData.OfflineAwardUnit() * offlineMinutes;
        // math.max gives at least 1 gold for any return that is tipped.
        int awardWithAD = (int)math.max(offlineAwardTotal * 0.1f, 1);
        // The text the label holds at the first open is kept as the format template.
        _content.text = string.Format(_contentText ??= _content.text, offlineSeconds.ShowSecondsTime(), awardWithAD.ShowText(),
            offlineAwardTotal.ShowText(), NumberShowText.ShowSecondsTime(Account.Instance.AccountGameData.GetMaxOfflineDuration*60));
    }

    private void OnClick_GetAward() {
        // Marks the offline check as done before granting gold and closing.
        MgrMonoBase<GameManager>.Instance.HasCheckOffline = true;
        double offlineMinutes = MgrBase<OfflineMgr>.Instance.OfflineTimeSpan.TotalMinutes;
        // This repeats the formula from OnOpenView, so the gold granted matches the amount
        // displayed.
        int awardWithAD = (int)math.max(Account.Instance.AccountGameData.OfflineAwardUnit() * offlineMinutes * 0.1f, 1);
        EventManager.Instance.SendEvent(UIEventId.AddGoldUI, awardWithAD);
        AudioManagerExtend.PlaySoundEffect(AudioManager.Instance, SeAudio.OverGame_History);
        ViewConnector.CloseView();
    }
}
}
