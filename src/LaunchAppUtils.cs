/*
 * Opens store and app-detail pages on Android by calling static methods of a Java helper class
 * through Unity's Java bridge. Each entry point first runs CheckInit, which lazily caches the
 * current Unity activity and that Java class in static fields shared by every call. The app IDs
 * can be set through the static properties and are concatenated into deep-link URLs.
 * ToKuaiBaoTargetApp checks whether the package is installed and otherwise opens the supplied URL
 * in the browser.
 */
using UnityEngine;

public class LaunchAppUtils
{
    private static string taptapAppID = "YOUR_TAPTAP_APP_ID";
    private static string iosAppID = "YOUR_IOS_APP_ID";
    private static string kuaibaoAppID = "YOUR_KUAIBAO_APP_ID";
    public static AndroidJavaObject activityContext;
    public static string TaptapAppID { get => taptapAppID; set => taptapAppID = value; }
    public static string IOSAppID { get => iosAppID; set => iosAppID = value; }
    public static string KuaibaoAppID { get => kuaibaoAppID; set => kuaibaoAppID = value; }
    public static AndroidJavaClass LaunchClass { get; set; }

    /// <summary>
    /// 到TapTap游戏详情中，需要在TapTap后台配置包名
    /// </summary>
    public static void ToTapTapTargetApp()
    {
        CheckInit();
        LaunchClass.CallStatic("launchAppDetail", activityContext, "com.taptap", "taptap://taptap.com/app?app_id=" + taptapAppID + "&source=outer|update", "未检测到Taptap平台");
    }
    /// <summary>
    /// 跳转外部然后到TapTap游戏详情中，传入url跳转外部URl 但需要在Configure里配置queries scheme
    /// <queries >
    /// <intent >
    /// <action android:name="android.intent.action.VIEW" />
    /// <data android:scheme="taptap" />
    ///</intent>
    ///</queries>
    /// </summary>
    public static void ToTapTapTargetApp(string url)
    {
        CheckInit();
        LaunchClass.CallStatic("launchAppDetail", activityContext, "com.taptap", url, "未检测到Taptap平台");
    }
    /// <summary>
    /// 以标准的方式跳原始方式跳到商店
    /// </summary>
    public static void ToCommonTargetApp()
    {
        CheckInit();
        // Passes this app's own package identifier; the bool the Java method returns is discarded.
        LaunchClass.CallStatic<bool>("launchSystemAppDetail", activityContext, Application.identifier.ToString());
    }
    /// <summary>
    /// 没安装好游快爆则跳转下载URL
    /// </summary>
    public static void ToKuaiBaoTargetApp(string url = "")
    {
        CheckInit();
        if (CheckTargetApp("com.xmcy.hykb"))
        {
            LaunchClass.CallStatic("launchAppDetail", activityContext, "com.xmcy.hykb", "hykb://openTopic?type=gamedetail&gameId=" + kuaibaoAppID, "未检测到好游快爆平台");
        }
        else
        {
            Application.OpenURL(url);
        }
    }

    public static void ToAppStore()
    {

    }


    public static bool CheckTargetApp(string packageName)
    {
        CheckInit();
        // Calls the Java method isInstallTapTap with whatever package name is given, which is how
        // the KuaiBao package is checked too.
        return LaunchClass.CallStatic<bool>("isInstallTapTap", new object[] { activityContext, packageName });
    }

    static void CheckInit()
    {
        if (activityContext == null)
        {
            // The using block releases only the UnityPlayer class reference; the activity object
            // it returns stays cached for later calls.
            using (AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = jcls.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        // Checked on its own, so a caller that set activityContext first still gets the class.
        if (LaunchClass == null)
        {
            LaunchClass = new AndroidJavaClass("com.norribex.utils.LaunchAppUtils");
        }
    }

}
