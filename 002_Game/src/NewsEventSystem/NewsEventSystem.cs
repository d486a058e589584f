using System;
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
        protected override void OnCreateMge()
        {
        }

        private static PlayerNewsData NewsData => Account.Instance.AccountGameData.PlayerNewsData;

        /// <summary>
        /// 新增 count 条新闻（不重复已有的新闻）
        /// </summary>
        public void CreateNews(int count)
        {
            var pool = new WeightRandomPool();
            foreach (var row in RofManagerConfig.Instance.RofNewsEventTable.GetAllRow())
            {
                pool.PutNode(row.ID, row.Weight);
            }
            for (int i = 0; i < count; i++)
            {
                NewsData.NewsIds.AddRange(pool.RandomNodes(1, NewsData.NewsIds));
            }
            OnChanged();
        }

        public void ReadNews(int id)
        {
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
