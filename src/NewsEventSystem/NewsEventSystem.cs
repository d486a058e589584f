/*
 * Draws weighted news entries from the news table into the player's save, and marks entries as
 * read. Each change saves the account data and sends GAME_OnCreateNews.
 */
using System;
using System.Linq;
using System.RandomPool;
using Framework.Save;
using Framework.Utils.SingletonTemplate;

namespace NewsEventSystem
{
    /// <summary>
    /// 新闻系统：按权重从新闻表抽取新闻加入玩家的新闻记录，标记已读
    /// </summary>
    public class NewsEventSystem : MgrBase<NewsEventSystem>
    {
        protected override void OnCreateMgr()
        {
        }

        private static PlayerNewsData NewsData => Account.Instance.AccountGameData.PlayerNewsData;

        /// <summary>
        /// 新增 count 条新闻（表中的新闻都出过之前不重复已有的新闻；再次抽到的新闻重新变为未读）
        /// </summary>
        public void CreateNews(int count)
        {
            var table = RofManagerConfig.Instance.RofNewsEventTable;
            // The pool is rebuilt from every table row on each call, keyed by row ID and weighted
            // by row Weight.
            var pool = new WeightRandomPool();
            foreach (var row in table.GetAllRow())
            {
                pool.PutNode(row.ID, row.Weight);
            }
            for (int i = 0; i < count; i++)
            {
                // Until the player has seen every row (for example 3 distinct IDs against 5 rows),
                // the IDs already received are passed as the ones to avoid. At 5 of 5, null is
                // passed.
                var used = NewsData.NewsIds.Distinct().Count() < table.RowNum ? NewsData.NewsIds : null;
                var drawn = pool.RandomNodes(1, used);
                // A redrawn ID leaves ReadIds and counts as unread again. NewsIds keeps one entry
                // per draw, duplicates included.
                NewsData.ReadIds.RemoveAll(drawn.Contains);
                NewsData.NewsIds.AddRange(drawn);
            }
            // Saves and notifies once per call after all draws, even when count is 0.
            OnChanged();
        }

        public void ReadNews(int id)
        {
            // Saves and notifies even when the ID was already read.
            if (!NewsData.ReadIds.Contains(id)) NewsData.ReadIds.Add(id);
            OnChanged();
        }

        private static void OnChanged()
        {
            Account.Instance.Save(SaveData.AccountGameData);
            System.EventManager.Instance.SendEvent(EventCode.GAME_OnCreateNews);
        }
    }
}
