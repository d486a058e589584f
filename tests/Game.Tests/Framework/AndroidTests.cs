/*
 * Calls the vibration, store-launch and toast helpers under EngineTest and checks the Android
 * calls they record in Logs as "Log: [Android] target.method(args)". The vibrator test compares
 * the full list to show which arguments produce no call and how the rest are clamped. The other
 * tests check only that particular calls appear.
 */
using Framework.Utils;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    public class AndroidTests : EngineTest
    {
        /// <summary>
        /// This is how the current activity shows up when it is passed as an argument in a logged
        /// call.
        /// </summary>
        private const string Activity = "com.unity3d.player.UnityPlayer.currentActivity";

        [Fact]
        public void VibratorPassesClampedArguments()
        {
            var v = VibratorImp.Instance;
            // Cleared so the exact comparison below sees only this test's vibrator calls.
            Logs.Clear();
            // StartVibrator(0), Vibrator_Effect(3, 0) and Vibrator_Normal(0, 9) produce no log
            // line, because the expected list starts with the StartVibrator(30) call.
            v.StartVibrator(0);
            v.Vibrator_Effect(3, 0);
            v.Vibrator_Normal(0, 9);
            v.StartVibrator(30);
            // Logged as (8, 1), so the effect id is capped at 8 and the strength at 1.
            v.Vibrator_Effect(12, 2f);
            // Logged as (12, 255): the duration is truncated to an integer and the amplitude
            // capped at 255.
            v.Vibrator_Normal(12.7f, 999);
            // The pattern [100, 50, 100] is sent with amplitudes [1, 0, 1], alternating on and
            // off.
            v.LoopStartVibrator(new long[] { 100, 50, 100 }, 0);
            const string tool = "Log: [Android] com.norribex.vibratortool.FVibratorTool.";
            Assert.Equal(new[]
            {
                tool + "Vibration_OneShort(30, -1)", tool + "Vibration_Effect(8, 1)", tool + "Vibration_OneShort(12, 255)",
                tool + "Vibration_Wave([100, 50, 100], [1, 0, 1])"
            }, Logs);
        }

        [Fact]
        public void LaunchAppUtilsOpensTheStorePages()
        {
            // The id is placed into the app_id query of the deep link checked below.
            LaunchAppUtils.TaptapAppID = "77";
            LaunchAppUtils.ToTapTapTargetApp();
            LaunchAppUtils.ToCommonTargetApp();
            LaunchAppUtils.ToKuaiBaoTargetApp("https://example.org/kb");
            const string utils = "Log: [Android] com.norribex.utils.LaunchAppUtils.";
            Assert.Contains(utils + $"launchAppDetail({Activity}, \"com.taptap\", \"taptap://taptap.com/app?app_id=77&source=outer|update\", \"未检测到Taptap平台\")", Logs);
            Assert.Contains(utils + $"launchSystemAppDetail({Activity}, \"{Application.identifier}\")", Logs);
            Assert.Contains(utils + $"isInstallTapTap({Activity}, \"com.xmcy.hykb\")", Logs);
            // The given URL goes straight to Application.OpenURL.
            Assert.Contains("Log: [Application.OpenURL] https://example.org/kb", Logs);
        }

        [Fact]
        public void ToastIsMadeOnTheUiThread()
        {
            // The toast is built inside runOnUiThread with duration 0, then shown.
            AndroidUtils.ShowToast("hi");
            Assert.Contains($"Log: [Android] {Activity}.runOnUiThread(runnable)", Logs);
            Assert.Contains($"Log: [Android] android.widget.Toast.makeText({Activity}, \"hi\", 0)", Logs);
            Assert.Contains("Log: [Android] android.widget.Toast.makeText.show()", Logs);
        }
    }
}
