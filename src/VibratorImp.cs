/*
 * A lazily created singleton that forwards vibration requests to a Java vibrator helper object
 * through Unity's Android bridge. The first access to Instance constructs the Java object and
 * calls Init with the current activity. If VibratorInstance is still null afterwards, it logs an
 * error. The public methods check or clamp their arguments, and some return early, before calling
 * the matching Java method.
 */
using UnityEngine;

public class VibratorImp
{
    private AndroidJavaObject VibratorInstance;
    private static VibratorImp vibratorImp;

    public static VibratorImp Instance
    {
        get
        {
            if (vibratorImp == null)
            {
                vibratorImp = new VibratorImp();
                using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                using (var jclass = new AndroidJavaClass("com.norribex.vibratortool.FVibratorTool"))
                {
                    if (jclass != null)
                    {
                        vibratorImp.VibratorInstance = new AndroidJavaObject("com.norribex.vibratortool.FVibratorTool");
                        vibratorImp.VibratorInstance.Call("Init", currentActivity);
                    }
                }
                if (vibratorImp.VibratorInstance == null)
                {
                    Debug.LogError("Init vibrator service err");
                }
            }
            return vibratorImp;
        }
    }

    public void StartVibrator(int ms)
    {
        if (ms <= 0) return;
        // Passes -1 as the second argument, where Vibrator_Normal passes its clamped scale.
        VibratorInstance.Call("Vibration_OneShort", ms, -1);
    }

    public void Vibrator_Wave(long[] timings, int[] amplitudes)
    {
        VibratorInstance.Call("Vibration_Wave", timings, amplitudes);
    }

    /// <summary>
    /// 部分机型有自己独特震动效果
    /// </summary>
    public void Vibrator_Effect(int type, float scale)
    {
        // Values of 0 or less return early, so the clamp below only caps values above 1; for
        // example, 1.5 becomes 1. The type is limited to 0–8.
        if (scale <= 0) return;
        type = Mathf.Clamp(type, 0, 8);
        scale = Mathf.Clamp(scale, 0, 1);
        VibratorInstance.Call("Vibration_Effect", type, scale);
    }

    public void Vibrator_Normal(float duration, int scale)
    {
        if (duration <= 0) return;
        // For example, a scale of 300 becomes 255 and 0 becomes 1. The duration is truncated to
        // whole milliseconds, so 12.9 is sent as 12.
        scale = Mathf.Clamp(scale, 1, 255);
        VibratorInstance.Call("Vibration_OneShort", (int)duration, scale);
    }

    public void StopVibrator()
    {
        VibratorInstance.Call("StopVibrator");
    }
    public void LoopStartVibrator(long[] timings, int i)
    {
        int[] amplitudes = new int[timings.Length];
        for (int i1 = 0; i1 < timings.Length; i1++)
        {
            // Even positions get amplitude 1 and odd positions get 0, so four timings produce the
            // amplitudes [1, 0, 1, 0].
            amplitudes[i1] = (i1 + 1) % 2 == 0 ? 0 : 1;
        }
        Vibrator_Wave(timings, amplitudes);
    }
    public bool HasCustomVibration()
    {
        return VibratorInstance.Call<bool>("HasCustomVibration");
    }
}
