/*
 * Playback contract that MintAnimator implements, so callers can start, pause, resume and stop a
 * sequence without knowing its concrete type.
 */
namespace MintAnimation.Runtime.Components
{
    public interface IMintAnim
    {
        //========外部调用Start===============================
        
        //开始播放动画
        
        void StartAnim();

        //暂停播放动画

        void PauseAnim();

        //继续播放动画

        void ResumeAnim();

        //停止播放动画
        void StopAnim();
        
        //========外部调用End=================================
    }
}
