/*
 * Checks the settings panel opened from home. The sliders show the saved values, the volume
 * sliders feed the audio manager and save at once, vibration saves only when the panel closes, and
 * the quit button ends the game. SystemSave reads the account's system save file again on each
 * access, so every assertion sees what is on disk at that moment.
 */
using System.IO;
using System.Linq;
using Framework.Audio;
using Framework.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Home.HomeTests;

namespace Game.Tests.Home
{
    /// <summary>The settings view opened from home: volumes and vibration saved, version, back, quit.</summary>
    public class SettingTests : EngineTest
    {
        private string SystemSave => File.ReadAllText(Path.Combine(SaveFolder, $"AccountSystemData_{Account.Instance.LocalId}.json"));

        private static Slider Slider(string name) => GameObject.Find(name).GetComponent<Slider>();

        private static void OpenSettings()
        {
            Click("SettingBtn");
            Run(0.5f);
        }

        [Fact]
        public void SettingButton_ShowsTheSavedValuesAndVersion_SavesEachSlider_AndBackCloses()
        {
            StartGame();
            OpenSettings();
            // The saved defaults show on a 0 to 100 scale, and each slider's Value label shows the
            // whole number.
            Assert.Equal((50, 80, 50), (Slider("BgmSlider").value, Slider("SeSlider").value, Slider("ShakeSlider").value));
            Assert.Equal("50", Slider("BgmSlider").transform.Find("Value").GetComponent<Text>().text);
            Assert.Equal($"版本 {Application.version}.[1.0.0.0]", GameObject.Find("Version").GetComponent<TMP_Text>().text);
            Slider("BgmSlider").value = 40;
            Slider("SeSlider").value = 10;
            // Slider values are divided by 100 in the audio manager, so 40 becomes 0.4 and 10
            // becomes 0.1.
            Assert.Equal(0.4f, AudioManager.Instance.MusicValue, 3);
            Assert.Equal(0.1f, AudioManager.Instance.SoundValue, 3);
            // The match is a prefix, so it holds for a stored value just under 0.4.
            Assert.Contains("\"BGMValue\":0.39", SystemSave); // the audio manager saves at once
            Slider("ShakeSlider").value = 20;
            // The vibration slider alone does not write the save.
            Assert.DoesNotContain("\"ShakeValue\":0.19", SystemSave);
            Click("BackBtn");
            Assert.False(UIManager.Instance.IsOpenedView("SettingPanel"));
            Assert.Contains("\"ShakeValue\":0.19", SystemSave); // closing saves the rest

            OpenSettings(); // a new instance formats its version text again
            // The values are rounded because the reloaded fractions are not exact.
            Assert.Equal(new[] { 40f, 10f, 20f }, new[] { "BgmSlider", "SeSlider", "ShakeSlider" }.Select(n => Mathf.Round(Slider(n).value)));
            Assert.Equal($"版本 {Application.version}.[1.0.0.0]", GameObject.Find("Version").GetComponent<TMP_Text>().text);
        }

        [Fact]
        public void QuitButton_PressedWhileTheSlidersMoveToTheSavedValues_SavesThemUnchangedAndQuits()
        {
            StartGame();
            Click("SettingBtn");
            Run(0.1f);
            // After 0.1 seconds the BGM slider is still between 1 and 49, on its way to the saved
            // 50.
            Assert.InRange(Slider("BgmSlider").value, 1, 49);
            Click("QuitBtn");
            Assert.True(EngineLoop.QuitRequested);
            Assert.Equal(System.StateSystem.GameState.GameExit, StateSystem.GameStateManager.Instance.CurrentState);
            // The trailing comma pins the whole stored number, showing that 0.5 was saved rather
            // than a value from partway through the slide.
            Assert.Contains("\"BGMValue\":0.5,", SystemSave);
            Assert.Contains("\"ShakeValue\":0.5", SystemSave);
            Assert.Equal(0.5f, AudioManager.Instance.MusicValue);
            // Quitting while the shake slider moves must log no vibration call.
            Assert.DoesNotContain(Logs, l => l.Contains("Vibration"));
        }
    }
}
