/*
 * Shows the achievement list panel. On open, the header is set to unlocked IDs over total config
 * rows, and the scroll view is then filled with one AchievementItemData per config row. The rows
 * are regrouped so that completed hidden achievements come first, completed visible ones second
 * and unfinished visible ones last. Unfinished hidden achievements are left out, which matches
 * AchievementItemData.IsShow. Within each group the table order is kept.
 */
using System.Collections.Generic;
using Framework.Utils.UITools.CommonScroll.ScrollView;
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using Views;
using UnityEngine;
using UnityEngine.UI;

namespace UIModules.Scripts
{
    /// <summary>
    /// 成就展示
    /// </summary>
    public class CommonAchievementPanel : IC_AbstractModule
    {
        [SerializeField] private Text _AText;
        [SerializeField] private CommonScrollView _scrollView;
        
        public Button CloseBtn;

        

        public override void OnInitView()
        {
            CloseBtn.onClick.AddListener(ViewConnector.CloseView);

            // The scroll view must be initialised here, before OnOpenView calls UpdateData on it.
            _scrollView.Init();
        }

        public override void OnOpenView(IC_ViewData msgData)
        {
            // The numerator counts unlocked IDs kept by the manager, and the denominator counts
            // rows in the config table, for example "4 / 20".
            _AText.text = $"{MgrBase<System.AchieveSystem.AchievementMgr>.Instance.GetAchievementData().AchieveIDs.Count} / {MgrBase<RofManagerConfig>.Instance.RofAchievementTable.RowNum}";
            UpdateData();
        }

        /// <summary>
        /// Three passes over the same list give a stable grouping, so two rows in the same group
        /// stay in table order.
        /// </summary>
        public void UpdateData()
        {
            //获取数据 sort 一下
            var table = MgrBase<RofManagerConfig>.Instance.RofAchievementTable;
            List<AchievementItemData> list = new List<AchievementItemData>();
            for (int i = 0; i < table.RowNum; i++)
            {
                AchievementItemData itemData = new AchievementItemData(table.GetDataByRow(i));
                list.Add(itemData);
            }
            //进度分类
            List<AchievementItemData> newList = new List<AchievementItemData>();
            
            //需要先完成的隐藏项
            foreach (var da in list)
            {
                // First group: hidden achievements that are already complete.
                if(da.IsComplete && da.IsHide)
                    newList.Add(da);
            }
            
            //其次是有颜色的完成项
            foreach (var da in list)
            {
                if (!da.IsHide && da.IsComplete)
                {
                    newList.Add(da);
                }
            }
            
            //最后换底层
            foreach (var da in list)
            {
                // Last group. An unfinished hidden row fails all three tests, so it never reaches
                // the scroll view.
                if(!da.IsHide && !da.IsComplete)
                    newList.Add(da);
            }
            
            // Copied into a List<object> because the scroll view takes untyped cell data.
            _scrollView.UpdateData(new List<object>(newList));
        }
    }
}
