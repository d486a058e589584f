/*
 * Weighted random draws over nodes grouped by card quality. CommonPoolConfig files nodes per
 * CardQuality and builds groups through an overridable factory. In CommonRandomGroup, SetMask
 * marks which nodes are eligible: each kept node gets the running weight total written into
 * curWeight, and every other node gets -1. RandomItem and RandomNode scale a random float by the
 * kept total and take the first node whose total reaches it. They log the pick with RoomMgr, whose
 * log IsBound reads back on later masks, and the roll and per-node totals come only from the last
 * SetMask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.RandomPool;
using Framework.Utils.SingletonTemplate;

namespace Game.Data
{
    public class CommonPoolConfig<T> where T : class
    {
        internal Dictionary<CardQuality, List<RandomNode<T>>> poolContents;
        internal Dictionary<CardQuality, int> poolLevelWeight;

        public CommonPoolConfig()
        {
            poolContents = new Dictionary<CardQuality, List<RandomNode<T>>>();
            poolLevelWeight = new Dictionary<CardQuality, int>();
        }

        public CommonPoolConfig(Dictionary<CardQuality, List<RandomNode<T>>> poolContents,
            Dictionary<CardQuality, int> poolLevelWeight)
        {
            this.poolContents = poolContents;
            this.poolLevelWeight = poolLevelWeight;
        }

        public void PutPools(CardQuality level, RandomNode<T> node)
        {
            if (poolContents.ContainsKey(level))
            {
                poolContents[level].Add(node);
            }
            else
            {
                poolContents[level] = new List<RandomNode<T>> { node };
            }
        }

        /// <summary>
        /// Overridable so a subclass can return a group type with its own OnCustomMask filter.
        /// </summary>
        internal virtual CommonRandomGroup<T> CreateGroup(int poolId)
        {
            return new CommonRandomGroup<T>(poolId);
        }
    }

    public class CommonRandomGroup<T> where T : class
    {
        /// <summary>
        /// 有效Rof数量
        /// -2: 未初始化; 0: 被关闭
        /// </summary>
        public int ValidRofCount { get; private set; }
        
        private int _poolId;
        /// <summary>
        /// Weight of every node, masked or not, kept in step by PutItem and PullItem; GetItemRate
        /// divides by it.
        /// </summary>
        private int _weightMax;
        private readonly List<RandomNode<T>> _item;
        
        /// <summary>
        /// Weight of the nodes kept by the last SetMask, used as the top of the random roll.
        /// </summary>
        private int _curWeightSum;
        private int _curConditionMask;

        public CommonRandomGroup(int poolId)
        {
            this._poolId = poolId;
            _item = new List<RandomNode<T>>();
            _weightMax = 0;
            _curWeightSum = 0;
            _curConditionMask = -1;
            ValidRofCount = -2;
        }
        
        /// <summary>
        /// A node is dropped if its key is in disableKeys, IsBound rejects it or OnCustomMask
        /// refuses it, and kept nodes get running totals in list order. For example, weights 3, 4,
        /// 5 with the middle one disabled give curWeight 3, -1, 8 and a sum of 8. ValidRofCount
        /// ends as the kept count, and the return value says whether any node was kept.
        /// </summary>
        public bool SetMask(int exploreCount, IList<int> disableKeys = null, object customMask = null)
        {
            ValidRofCount = 0;
            _curWeightSum = 0;
            var result = false;

            for (int i = 0; i < _item.Count; i++)
            {
                var node = this._item[i];
                
                if (disableKeys != null && disableKeys.Contains(node.key))
                {
                    node.curWeight = -1;
                    continue;
                }
                
                if(!IsBound(node, exploreCount))
                {
                    node.curWeight = -1;
                    continue;
                }
                
                if(!OnCustomMask(node, customMask))
                {
                    node.curWeight = -1;
                    continue;
                }

                result = true;
                _curWeightSum += node.weight;
                node.curWeight = _curWeightSum;
                ValidRofCount++;
            }

            this._curConditionMask = exploreCount;
            return result;
        }

        protected virtual bool OnCustomMask(RandomNode<T> node, object customMask)
        {
            return true;
        }

        /// <summary>
        /// The node's IsValid check against RoomMgr's log for this pool and key always runs, and a
        /// maskCount of -1 then accepts the node. Otherwise the weight must be positive and
        /// maskCount must fall within minRange..maxRange inclusive, with -1 leaving that end open.
        /// So minRange 2 with maxRange -1 accepts 5 but not 1.
        /// </summary>
        private bool IsBound(RandomNode<T> node, int maskCount)
        {
            //开启检查
            if (!node.IsValid(MgrBase<RoomMgr>.Instance.GetPoolLog(_poolId, node.key)))
            {
                return false;
            }

            if (maskCount == -1)
            {
               return true;
            }
            
            //普通检查
            if (node.weight <= 0) return false;
            if (node.maxRange == -1 && node.minRange == -1) return true;
            if (node.minRange == -1) return maskCount <= node.maxRange;
            if (node.maxRange == -1) return maskCount >= node.minRange;
            return maskCount >= node.minRange && maskCount <= node.maxRange;
        }

        /// <summary>
        /// The node's curWeight is not set here, only by the next SetMask.
        /// </summary>
        public void PutItem(RandomNode<T> node)
        {
            _weightMax += node.weight;
            this._item.Add(node);
        }

        /// <summary>
        /// Removes only the first node with this key; an absent key changes nothing.
        /// </summary>
        public void PullItem(int key)
        {
            for (int i = 0; i < _item.Count; i++)
            {
                RandomNode<T> randomNode = _item[i];
                if (randomNode.key == key)
                {
                    _item.RemoveAt(i);
                    _weightMax -= randomNode.weight;
                    break;
                }
            }
        }

        private RandomNode<T> GetItem(int id)
        {
            for (int i = 0; i < _item.Count; i++)
            {
                RandomNode<T> randomNode = _item[i];
                if (id == randomNode.key)
                {
                    return randomNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Divides the node's weight by the weight of all nodes, masked ones included, and gives 0
        /// when the id is absent or masked out. For example, weights 2, 3, 5 give the weight-3 node
        /// 0.3.
        /// </summary>
        public float GetItemRate(int id)
        {
            float rate = 0;

            RandomNode<T> result = GetItem(id);
            if (result != null)
            {
                if (result.curWeight != -1)
                {
                    rate = result.weight / (_weightMax * 1f);
                }
            }

            return rate;
        }

        /// <summary>
        /// Returns null when the group is empty or nothing was kept. Excluded nodes hold -1, so any
        /// roll above -1 passes them by; with curWeight 3, -1, 8 a roll of 4.5 picks the third
        /// node.
        /// </summary>
        public T RandomItem(int poolId, int seedId)
        {
            if (_item.Count == 0|| ValidRofCount == 0)
            {
                return null;
            }

            RandomNode<T> randomNode = null;
            var weight = RandomUtils.RandomFloat() * _curWeightSum;
            //检测
            for (int i = 0; i < _item.Count; i++)
            {
                RandomNode<T> node = _item[i];
                if (weight <= node.curWeight)
                {
                    randomNode = node;
                    MgrBase<RoomMgr>.Instance.PoolPushLog(poolId, randomNode.key);
                    break;
                }
            }

            //兜底
            if (randomNode == null)
            {
                return null;
            }

            return randomNode.value;
        }

        /// <summary>
        /// Same draw as RandomItem, returning the node rather than its value.
        /// </summary>
        public RandomNode<T> RandomNode(int poolId, int seedId)
        {
            if (_item.Count == 0 || ValidRofCount == 0)
            {
                return null;
            }

            RandomNode<T> randomNode = null;
            var weight = RandomUtils.RandomFloat() * _curWeightSum;
            //检测
            for (int i = 0; i < _item.Count; i++)
            {
                RandomNode<T> node = _item[i];
                if (weight <= node.curWeight)
                {
                    randomNode = node;
                    MgrBase<RoomMgr>.Instance.PoolPushLog(poolId, randomNode.key);
                    break;
                }
            }

            return randomNode;
        }
    }
}
