/// <summary>
/// 种子库界面的事件码
/// </summary>
public enum EventEnumID
{
    /// <summary>选中种子（参数：GrowthItemData, GrowthItem）</summary>
    SeedItemSelected = EventCode.GAME_UI_SelectSeed,

    /// <summary>金币已变化，刷新种子库的金币显示</summary>
    UpdateGold = 1002,

    /// <summary>按带符号的数额增减金币</summary>
    CostGoldPos = 10004,
}
