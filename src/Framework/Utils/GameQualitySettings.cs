/*
 * Sets Unity's frame rate cap. SetFPS turns vertical sync off first because
 * Application.targetFrameRate is ignored while vSyncCount is nonzero, and -1 asks for the
 * platform's default rate.
 */
using UnityEngine;

namespace Framework.Utils
{
    /// <summary>
    /// 游戏帧率设置
    /// </summary>
    public static class GameQualitySettings
    {
        /// <summary>
        /// 设置帧率
        /// </summary>
        public static void SetFPS(int fps = -1)
        {
            SetVSync(0);

            Application.targetFrameRate = fps;
        }

        /// <summary>
        /// 设置垂直同步
        /// </summary>
        public static void SetVSync(int state = 0)
        {
            QualitySettings.vSyncCount = state;
        }
    }
}
