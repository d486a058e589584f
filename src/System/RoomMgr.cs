/*
 * Counts, for each random pool and item id, how many times an item has been pushed, in a nested
 * dictionary keyed first by pool id. PoolPushLog raises a count and saves the account game data,
 * PoolPullLog lowers an existing count without saving, and IsPush compares a count with a limit to
 * decide whether the item may still be drawn. GetPoolLog creates missing entries with a count of
 * 0, so queries also grow the log.
 */
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using FJson;


using UnityEngine;

namespace System
{
    /// <summary>
    /// 记录随机池的拉取与推送的管理器，用于控制随机池的拉取与推送
    /// </summary>
    public class RoomMgr : MgrBase<RoomMgr>
    {
        /// <summary>
        /// A stored count of -1 marks an item that IsPush always refuses.
        /// </summary>
        public FJson.LiteDictionary<int, FJson.LiteDictionary<int, int>> LocalPoolLog = new FJson.LiteDictionary<int, FJson.LiteDictionary<int, int>>();

        protected override void OnCreateMgr()
        {

        }

        /// <summary>
        /// 记录随机池的推送 增加数量
        /// </summary>
        /// <param name="poolId">随机池编号</param>
        /// <param name="id">物品ID</param>
        public int PoolPushLog(int poolId, int id)
        {
            // The inner dictionary is created on the first push to a pool.
            if (!LocalPoolLog.ContainsKey(poolId))
            {
                LocalPoolLog[poolId] = new LiteDictionary<int, int>();
            }
            if (LocalPoolLog[poolId].ContainsKey(id))
            {
                // An existing count goes up by one and a new one starts at 1; the new count is
                // returned, so the third push of item 5 in pool 2 returns 3.
                LocalPoolLog[poolId][id] += 1;
            }
            else
            {
                LocalPoolLog[poolId][id] = 1;
            }

            /// 记录并刷新其他数据
            MgrBase<Account>.Instance.Save(Framework.Save.SaveData.AccountGameData);
            Debug.Log($"随机池记录增加 ： 池id: {poolId} 物品ID: {id}, 数量: {LocalPoolLog[poolId][id]}");
            return LocalPoolLog[poolId][id];
        }

        /// <summary>
        /// 记录随机池的拉取 减少数量
        /// </summary>
        /// <param name="poolId">随机池编号</param>
        /// <param name="id">物品ID</param>
        public void PoolPullLog(int poolId, int id)
        {
            // Missing pools or items are ignored, so a pull never creates an entry, and the change
            // is not saved here.
            if (LocalPoolLog.ContainsKey(poolId) && LocalPoolLog[poolId].ContainsKey(id))
            {
                LocalPoolLog[poolId][id] -= 1;
                Debug.Log($"随机池记录减少 ： 池id: {poolId} 物品ID: {id} , 数量: {LocalPoolLog[poolId][id]}");
            }
        }

        /// <summary>
        /// 获取随机池的记录
        /// </summary>
        /// <param name="poolId">随机池编号</param>
        /// <param name="id">物品ID</param>
        public int GetPoolLog(int poolId, int id)
        {
            /// 防止访问不存在的值，如果不存在，就初始化
            if (!LocalPoolLog.ContainsKey(poolId))
            {
                LocalPoolLog[poolId] = new LiteDictionary<int, int>();
            }
            if (!LocalPoolLog[poolId].ContainsKey(id))
            {
                LocalPoolLog[poolId][id] = 0;
            }

            return LocalPoolLog[poolId][id];
        }

        /// <summary>
        /// 检测是否拉取
        /// </summary>
        /// <returns>true 能拉取，false 不能拉取</returns>
        public bool IsPush(int poolId, int id, int maskCount)
        {
            // A limit of -1 means no limit and is checked before any lookup, so no entry is
            // created.
            if (maskCount == -1)
                return true; //没有拉取次数限制的 一直返回true
            int curCount = GetPoolLog(poolId, id);
            if (curCount == -1)
                return false; //记录随机池返回 -1 说明不能被推送
            else
            {
                // For example, with a limit of 3, a count of 2 returns true and a count of 3
                // returns false.
                return (curCount < maskCount); //如果不能超过最大拉取次数，返回true
            }
        }
    }
}
