/*
 * ScriptableObject config backed by a serialized list of view infos. Lookups match Table by name,
 * and every view that is not isOnce is returned as a cache table for Init. Views handed back for
 * removal are destroyed. It opens no default view, and its init and dispose do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IcecreamView
{
    /// <summary>
    /// 资源配置：列出界面预制体，按名字提供；非一次性界面在初始化时创建并缓存
    /// </summary>
    public class IC_Resource_ViewConfig : ScriptableObject, IC_IViewConfig
    {
        public List<IC_ViewInfo> Views = new List<IC_ViewInfo>();

        public void OnInit()
        {
        }

        public string GetDefaultViewTable()
        {
            return null;
        }

        public bool ContainsKey(string viewTable)
        {
            return Views.Exists(v => v.Table == viewTable);
        }

        public List<string> GetCacheTables()
        {
            return Views.Where(v => !v.isOnce).Select(v => v.Table).ToList();
        }

        public IC_IViewInfo OnAddView(string viewTable)
        {
            // Find returns the first match, so duplicate Table names resolve to the first entry.
            return Views.Find(v => v.Table == viewTable);
        }

        public void OnRemoveView(IC_AbstractView view)
        {
            // Destroy takes effect at the end of the current frame, not at once.
            Destroy(view.gameObject);
        }

        public void OnDispose()
        {
        }
    }
}
