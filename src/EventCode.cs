/// <summary>
/// Integer event ids grouped by range: camera events take 0 to 2, UI events start at 1001, and a
/// news-creation event sits at 2001.
/// </summary>
public class EventCode
{
    #region CameraCtrl

    /// <summary>
    /// 下一个相机问题
    /// </summary>
    public const int GAME_CAMERA_NEXT = 0;

    /// <summary>
    /// 镜头抖动
    /// </summary>
    public const int GAME_CAMERA_SHAKE = 1;
    
    /// <summary>
    /// 镜头切换事件
    /// </summary>
    public const int GAME_CAMERA_CHANEG = 2;
    #endregion
    
    #region UI

    public const int GAME_UI_SelectSeed = 1001;
    public const int GAME_UI_PanelClose = 1002;

    #endregion

    public const int GAME_OnCreateNews = 2001;
}
