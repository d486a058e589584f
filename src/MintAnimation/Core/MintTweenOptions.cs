using System;

namespace MintAnimation.Core
{
    /// <summary>
    /// Tween 参数。补间每次开始时读取，所以两次播放之间可以修改。
    /// </summary>
    [Serializable]
    public class MintTweenOptions
    {
        public TweenType TweenType;
        /// <summary>一次播放的秒数</summary>
        public float Duration = 1f;
        public MintEaseMethod EaseType = MintEaseMethod.Linear;
        /// <summary>从结束值倒放到起始值</summary>
        public bool IsFlip;
        /// <summary>播放次数，不足 1 时按 1 次</summary>
        public int LoopCount = 1;

        /// <summary>
        /// The serializer builds options through this constructor.
        /// </summary>
        public MintTweenOptions() : this(TweenType.Ui)
        {
        }

        public MintTweenOptions(TweenType tweenType)
        {
            TweenType = tweenType;
        }
    }
}
