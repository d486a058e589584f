namespace Framework.Utils
{
    /// <summary>
    /// CameraGroup 中相机的类型
    /// </summary>
    public enum CameraType
    {
        UI,
        Main
    }
}
