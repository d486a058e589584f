/*
 * Holds the string keys that name each kind of video-ad scene, such as energy refill, double
 * rewards, free revive and idle stages; a key's string value is not always the same as its field
 * name.
 */
namespace System
{
    //视频广告的场景类型
    public static class AD_SceneCode
    {
        public static string PowerAdd = "PowerAdd"; //体力补充
        public static string WorkDoubleAward = "WorkDoubleAward"; //工作的双倍奖励
        public static string PlayDoubleCoin = "DoubleCoin"; //游戏双倍金币
        public static string DoubleRaffle = "DoubleRaffle"; //通行证的双倍抽奖
        public static string PlayQuickComplete = "PalyQuickComplete"; //游戏订单快速完成
        public static string PlayFreeContinue = "PlayFreeContinue"; //游戏免费复活
        public static string HangUplevel = "HangUplevel"; //挂机关卡
    }
}
