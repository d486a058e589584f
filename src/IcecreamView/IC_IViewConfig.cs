using System.Collections.Generic;

namespace IcecreamView
{
    /// <summary>
    /// 界面来源：按名字提供界面配置，并回收关闭的一次性界面
    /// </summary>
    public interface IC_IViewConfig
    {
        void OnInit();

        /// <summary>
        /// The view opened by Init; null for none.
        /// </summary>
        string GetDefaultViewTable();

        bool ContainsKey(string viewTable);

        /// <summary>
        /// The views created by Init and kept while closed.
        /// </summary>
        List<string> GetCacheTables();

        IC_IViewInfo OnAddView(string viewTable);

        void OnRemoveView(IC_AbstractView view);

        void OnDispose();
    }
}
