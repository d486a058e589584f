/*
 * Supplies the view registry for the IcecreamView UI system. OnInit loads every IC_AbstractView
 * component found under Assets/GameRes/View and stores a view info for each under its object name.
 * OnAddView hands back the stored info, and OnRemoveView destroys the view's game object. There is
 * no default view and no cached table.
 */
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using IcecreamView;

namespace System.Loader
{
    public class IC_AddressableConfig : IC_IViewConfig
    {
        private Collections.Generic.Dictionary<string, IC_IViewInfo> mViewDic;

        public void OnInit()
        {
            mViewDic = new Collections.Generic.Dictionary<string, IC_IViewInfo>();
            var uiList =MgrBase<AssetManager>.Instance.LoadAssetsForComponent<IC_AbstractView>("Assets/GameRes/View");
            if (uiList == null || uiList.Count <= 0) return;
            foreach (var view in uiList)
            {
                // Keyed by object name, so a later view with the same name replaces the earlier
                // one.
                mViewDic[view.name] = new IC_ViewInfo
                {
                    View = view,
                    Table = view.name,
                    isOnce = true
                };
            }
        }

        public string GetDefaultViewTable()
        {
            return null;
        }

        public bool ContainsKey(string viewTable)
        {
            return mViewDic.ContainsKey(viewTable);
        }

        public System.Collections.Generic.List<string> GetCacheTables()
        {
            return new System.Collections.Generic.List<string>();
        }

        public IC_IViewInfo OnAddView(string viewTable)
        {
            // Throws KeyNotFoundException for an unknown table, so callers check ContainsKey
            // first.
            return mViewDic[viewTable];
        }

        public void OnRemoveView(IC_AbstractView view)
        {
            UnityEngine.Object.Destroy(view.gameObject);
        }

        public void OnDispose()
        {
            mViewDic.Clear();
            GC.Collect();
        }
    }
}
