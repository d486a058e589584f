using Framework.Utils.SingletonTemplate;

namespace Framework.Save
{
    /// <summary>
    /// 全局存档入口
    /// </summary>
    public class SaveManager : SingletonBase<SaveControl<SaveData>, SaveManager>
    {
    }
}
