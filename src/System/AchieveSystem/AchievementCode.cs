namespace System.AchieveSystem
{
    /// <summary>
    /// 成就计数的种类；与成就表 AchievementCode 列的数值一致
    /// </summary>
    public enum AchievementCode
    {
        None = 0,
        TotalCoin = 1, // 历史获得金币总数
        WatchAd = 2, // 观看广告次数
        UnlockPlantNumber = 3, // 解锁的植物数量
        TutorialComplete = 4 // 完成新手引导
    }
}
