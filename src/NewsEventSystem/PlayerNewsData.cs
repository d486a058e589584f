/*
 * Saved per-player news record. It holds the received IDs in arrival order, duplicates included,
 * and the read IDs. The record is indexed by position and looks up table rows by ID.
 */
using System.Collections.Generic;
using Framework.Utils.SingletonTemplate;
using Game;

namespace NewsEventSystem
{
    /// <summary>
    /// 玩家的新闻记录（存档）：按收到顺序的新闻 ID，以及已读的 ID
    /// </summary>
    public class PlayerNewsData
    {
        public List<int> NewsIds = new List<int>();
        public List<int> ReadIds = new List<int>();

        public int Length => NewsIds.Count;

        /// <summary>
        /// 第 index 条新闻的 ID
        /// </summary>
        public int this[int index] => NewsIds[index];

        /// <summary>
        /// 是否有待读的新闻（主页据此显示新闻标记）
        /// </summary>
        public bool HasUnreadNews => NewsIds.Exists(id => !ReadIds.Contains(id));

        public RofNewsEventRow GetNews(int id)
        {
            // Looks the ID up in the table without checking that the player has received it.
            return MgrBase<RofManagerConfig>.Instance.RofNewsEventTable.GetDataByID(id);
        }
    }
}
