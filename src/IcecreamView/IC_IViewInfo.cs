/*
 * IC_Controller instantiates View, keys it by name and keeps the instance after close unless
 * isOnce is true.
 */
namespace IcecreamView
{
    /// <summary>
    /// 一个界面的配置：预制体、名字，以及关闭时是否销毁
    /// </summary>
    public interface IC_IViewInfo
    {
        IC_AbstractView View { get; }

        string Table { get; }

        bool isOnce { get; }
    }
}
