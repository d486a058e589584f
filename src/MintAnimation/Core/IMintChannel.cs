namespace MintAnimation.Core
{
    /// <summary>
    /// 通道核心
    /// 只负责插值和格式条约束
    /// </summary>
    public interface IMintChannel
    {
        /// <summary>
        /// 每帧进度值更新
        /// </summary>
        /// <param name="processValue"></param>
        void OnProcessUpdate(float processValue);

        /// <summary>
        /// 更新起始值
        /// </summary>
        /// <param name="startValue">起始值必须为规定类型</param>
        void UpdateStartValue(object startValue);

        /// <summary>
        /// 更新结束值
        /// </summary>
        /// <param name="endValue">结束值值必须为规定类型</param>
        void UpdateEndValue(object endValue);
    }
    
}
