namespace Framework.Save
{
    /// <summary>
    /// 存档表
    /// </summary>
    public enum SaveData
    {
        AccountGameData,
        AccountSystemData
    }
}
