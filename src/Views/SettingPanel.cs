/*
 * Settings panel. On open, the BGM, sound-effect and vibration sliders run from 0 to 100 and
 * animate to the saved 0-1 values times 100. Moving a slider writes the value divided by 100 to
 * the audio manager or to the account's vibration setting, and closing saves AccountSystemData.
 * The version label uses its own text as a format string. The back button closes the panel, and
 * the quit button closes it and then exits the game.
 */
using System;
using Framework.Save;
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Views;

namespace Views
{
    public class SettingPanel : IC_AbstractModule
    {
        [SerializeField] private Button _backBtn;

        [SerializeField] private Button _quitBtn;

        [SerializeField] private Button _aboutBtn;

        [SerializeField] private Game.Component.GameSlider _bgmSlider;

        [SerializeField] private Game.Component.GameSlider _seSlider;

        [SerializeField] private Game.Component.GameSlider _shakeSlider;

        [SerializeField] private TMP_Text _version;

        public override void OnInitView()
        {
            _backBtn.onClick.AddListener(ViewConnector.CloseView);
            // The view closes before ExitGame is called.
            _quitBtn.onClick.AddListener(
                () =>
                {
                    ViewConnector.CloseView();
                    MgrMonoBase<GameManager>.Instance.ExitGame();
                }
            );

            _aboutBtn.onClick.AddListener(OnClick_About);
            _bgmSlider.OnValueChange += BGMChange;
            _seSlider.OnValueChange += SEChange;
            _shakeSlider.OnValueChange += ShakeChange;
        }

        /// <summary>
        /// The slider's 0-100 value maps to 0-1, so 60 becomes 0.6. A vibration then plays at once
        /// so the player feels the new strength.
        /// </summary>
        private void ShakeChange(float obj)
        {
            MgrBase<Account>.Instance.AccountSystemData.ShakeValue = obj * 0.01f;
            MgrMonoBase<GameManager>.Instance.Vibrator(Game.VibratorScale.Normal);
        }

        private void SEChange(float obj)
        {
            // Same 0-100 to 0-1 mapping, for example 25 to 0.25.
            Framework.Audio.AudioManager.Instance.SoundValue = obj * 0.01f;
        }

        private void BGMChange(float obj)
        {
            // Written to the audio manager, the same MusicValue that CommonAudioModule scales when
            // it lowers BGM.
            Framework.Audio.AudioManager.Instance.MusicValue = obj * 0.01f;
        }

        private void OnClick_About()
        {
            MgrBase<System.AchieveSystem.AchievementMgr>.Instance.Push(System.AchieveSystem.AchievementCode.None, 1);
            Debug.Log(MgrBase<System.AchieveSystem.AchievementMgr>.Instance.GetAchieveCount((int)System.AchieveSystem.AchievementCode.TutorialComplete));
        }


        public override void OnOpenView(IC_ViewData parameters)
        {
            // The range is set before ToValue so that the stored value times 100 fits; for
            // example, a saved BGMValue of 0.6 animates to 60 over 0.35 s.
            _bgmSlider.MaxValue = 100;
            _seSlider.MaxValue = 100;
            _shakeSlider.MaxValue = 100;
            _bgmSlider.ToValue(MgrBase<Account>.Instance.AccountSystemData.BGMValue * 100, 0.35f);
            _seSlider.ToValue(MgrBase<Account>.Instance.AccountSystemData.SEValue * 100, 0.35f);
            _shakeSlider.ToValue(MgrBase<Account>.Instance.AccountSystemData.ShakeValue * 100, 0.35f);

            var ver = Framework.Asset.AssetManager.GetCurVersion();
            // The label's existing text must contain a {0} placeholder. For example, app version
            // "1.0", asset version 5 and channel 2 give "1.0.[5.2]".
            _version.text = string.Format(_version.text,
                Application.version + $".[{ver}.{(int)GameGlobalConfig.Instance.Channel}]");
        }
        

        public override void OnCloseView()
        {
            // Saves the account system data when the panel closes.
            MgrBase<Account>.Instance.Save(SaveData.AccountSystemData);
        }
    }
}
