/*
 * Serializable record pairing a view with its Table value and its destroy-on-close flag.
 */
using System;

namespace IcecreamView
{
    [Serializable]
    public class IC_ViewInfo : IC_IViewInfo
    {
        public IC_AbstractView View { get; set; }

        public string Table { get; set; }

        /// <summary>
        /// 关闭即销毁，下次打开重新创建
        /// </summary>
        public bool isOnce { get; set; }
    }
}
