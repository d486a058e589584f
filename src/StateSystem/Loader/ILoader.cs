/*
 * Contract for a loader that reports progress and completion and can then be activated or killed.
 */
using System;

namespace StateSystem.Loader
{
    /// <summary>
    /// 加载器：开始加载（回调进度与完成）、激活、终止
    /// </summary>
    public interface ILoader
    {
        void BeginLoad(Action<float> onLoading, Action onComplete);

        void Active();

        void Kill();
    }
}
