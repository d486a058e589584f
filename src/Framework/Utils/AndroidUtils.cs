/*
 * Looks up the Unity player's current Android activity through JNI once, caches it, and uses it to
 * post work onto the Android UI thread; ShowToast builds on that to show a short toast with the
 * given text.
 */
using UnityEngine;

namespace Framework.Utils
{
    public static class AndroidUtils
    {
        private static AndroidJavaObject currentActivity;

        public static AndroidJavaObject GetActivity()
        {
            // The activity is fetched on first use only and then reused for every later call.
            if (currentActivity == null)
            {
                AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return currentActivity;
        }

        public static void ShowToast(string text)
        {
            RunOnUIThread(new AndroidJavaRunnable(() =>
            {
                using (var toastClass = new AndroidJavaClass("android.widget.Toast"))
                using (var makeTextObject = toastClass.CallStatic<AndroidJavaObject>("makeText", GetActivity(), text, toastClass.GetStatic<int>("LENGTH_SHORT")))
                {
                    makeTextObject.Call("show");
                }
            }));
        }

        public static void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            GetActivity().Call("runOnUiThread", runnable);
        }
    }
}
