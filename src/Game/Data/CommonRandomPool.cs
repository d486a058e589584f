/*
 * Draws items at random from pools split by CardQuality. The constructor builds one
 * CommonRandomGroup for each quality in the config, fills it with its nodes, and creates a
 * LevelRandom that weights those qualities with config.poolLevelWeight. Every draw or count first
 * calls SetMask on the groups with the caller's mask count, disabled keys and custom mask, so the
 * result follows that call's arguments. Groups whose SetMask returns false are left out; a quality
 * is then chosen, and the item is drawn from that group with _poolId and _seedId. Put and Remove
 * change one group and then call SetMask(-1, null, null) on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.RandomPool;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.Data
{
    public class CommonRandomPool<T> where T : class
    {
        /// <summary>
        /// Holds only the qualities present in the config; lookups are guarded with ContainsKey, so
        /// other qualities are ignored.
        /// </summary>
        protected Dictionary<CardQuality, CommonRandomGroup<T>> _randomGroups;
        protected LevelRandom _levelRandom;

        protected int _poolId;
        /// <summary>
        /// Passed as the seed argument to each group draw and to RandomItemLevel, except in
        /// CustomRandomQuality, which passes its randomGroup argument instead.
        /// </summary>
        protected int _seedId;
        public LevelRandom LevelRandom => _levelRandom;

        public  CommonRandomPool(CommonPoolConfig<T> config, int poolId, int seedId)
        {
            _poolId = poolId;
            _seedId = seedId;
            _randomGroups = new Dictionary<CardQuality, CommonRandomGroup<T>>();
            foreach (CardQuality quality in config.poolContents.Keys)
            {
                List<RandomNode<T>> item = config.poolContents[quality];
                CommonRandomGroup<T> randomGroup = config.CreateGroup(_poolId);
                foreach (RandomNode<T> node in item)
                {
                    randomGroup.PutItem(node);
                }
                _randomGroups[quality] = randomGroup;
            }
            foreach (var group in _randomGroups.Values)
            {
                group?.SetMask(-1, null, null);
            }
            // The qualities LevelRandom chooses from are exactly the configured ones.
            _levelRandom = new LevelRandom(config.poolLevelWeight, new List<CardQuality>(_randomGroups.Keys));
        }

        /// <summary>
        /// A quality without a group is ignored without any error.
        /// </summary>
        public void PutNode(RandomNode<T> node, CardQuality quality)
        {
            if (_randomGroups.ContainsKey(quality))
            {
                var group = _randomGroups[quality];
                group.PutItem(node);
                group.SetMask(-1, null, null);
            }
        }
        
        /// <summary>
        /// SetMask runs once after all the nodes are added, not once per node.
        /// </summary>
        public void PutNodes(List<RandomNode<T>> nodes, CardQuality quality)
        {
            if (_randomGroups.ContainsKey(quality))
            {
                var group = _randomGroups[quality];
                foreach (RandomNode<T> node in nodes)
                {
                    group.PutItem(node);
                }
                group.SetMask(-1, null, null);
            }
        }

        public void RemoveNode(int key, CardQuality quality)
        {
            if (_randomGroups.ContainsKey(quality))
            {
                var group = _randomGroups[quality];
                group.PullItem(key);
                group.SetMask(-1, null, null);
            }
        }

        public void RemoveNode(int key)
        {
            // Tries every enum value; values without a group are skipped by the ContainsKey check
            // in the called overload.
            foreach (CardQuality quality in Enum.GetValues(typeof(CardQuality)))
            {
                RemoveNode(key, quality);
            }
        }
        
        /// <summary>
        /// Draws count items by quality weights, and a null draw adds nothing, so the list can be
        /// shorter than count. With isSign, each drawn key is passed as a disabled key to the later
        /// draws of this call: for count 3, the first and second keys are disabled for the third
        /// draw.
        /// </summary>
        public List<T> RandomItems(int maskCount, int count, bool isSign = false, object customMask = null)
        {
            List<T> result = new List<T>();
            List<int> lockKeys = new List<int>();
            for (int i = 0; i < count; i++)
            {
                RandomNode<T> node = RandomNode(maskCount, lockKeys, customMask);
                if (node != null)
                {
                    result.Add(node.value);
                    if (isSign)
                    {
                        lockKeys.Add(node.key);
                    }
                }
            }

            return result;
        }

        public List<T> RandomItems(int maskCount, int count, bool isSign, IList<CardQuality> qualities, IList<int> disableKeys, object customMask = null)
        {
            List<T> result = new List<T>();
            List<int> lockKeys = new List<int>();
            if (disableKeys != null)
            {
                // The caller's keys are copied into lockKeys, so keys added by isSign never change
                // the caller's list.
                lockKeys.AddRange(disableKeys);
            }
            for (int i = 0; i < count; i++)
            {
                RandomNode<T> node = null;
                // Draw i uses qualities[i] when that entry exists. It falls back to a weighted
                // draw when the entry is missing or its draw returns null: with qualities [SR] and
                // count 2, draw 0 tries SR and draw 1 uses the weights.
                if (qualities != null && qualities.Count > i)
                {
                    node = RandomNode(maskCount, qualities[i], lockKeys, customMask);
                }

                if (node == null)
                {
                    node = RandomNode(maskCount, lockKeys, customMask);
                }
                if (node != null)
                {
                    result.Add(node.value);
                    if (isSign)
                    {
                        lockKeys.Add(node.key);
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// 随机选取缓存的值
        /// </summary>
        public T RandomItem(int maskCount, CardQuality quality, IList<int> disableKeys = null, object customMask = null)
        {
            // Searches downward from the given quality's integer value to 0 and draws from the
            // first quality that SetMask allowed and whose group reports ValidRofCount above 0.
            // The ten tries are shared across the whole search, so once they are spent on one
            // group the lower qualities get none. If no draw succeeds, an error is logged and null
            // is returned.
            int tryNumber = 10;
            List<CardQuality> disableList = new List<CardQuality>();
            foreach (CardQuality que in _randomGroups.Keys)
            {
                if (!_randomGroups[que].SetMask(maskCount, disableKeys, customMask))
                {
                    disableList.Add(que);
                }
            }
            //查找可用的卡牌
            for (int i = (int)quality; i >= 0; i--)
            {
                CardQuality maxQuality = (CardQuality)i;
                if (!disableList.Contains(maxQuality) && _randomGroups.ContainsKey(maxQuality) &&
                    _randomGroups[maxQuality].ValidRofCount > 0)
                {
                    while (tryNumber-- > 0)
                    {
                        T result = _randomGroups[maxQuality].RandomItem(_poolId, _seedId);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
            }

            Debug.LogError($"随机条件不满足 ，poolId:{_poolId} maskID: {maskCount}");
            return default(T);
        }

        /// <summary>
        /// 随机选取缓存的值
        /// </summary>
        public T RandomItem(int maskCount, IList<int> disableKeys = null, object customMask = null)
        {
            // One quality is picked by weight among those SetMask allowed, and up to ten draws are
            // made from that group with no fallback to another quality.
            int tryNumber = 10;
            List<CardQuality> disableList = new List<CardQuality>();
            foreach (CardQuality que in _randomGroups.Keys)
            {
                if (!_randomGroups[que].SetMask(maskCount, disableKeys, customMask))
                {
                    disableList.Add(que);
                }
            }
            
            //查找可用的卡牌
            CardQuality quality = _levelRandom.RandomItemLevel(_seedId, disableList);
            if (_randomGroups.ContainsKey(quality) && _randomGroups[quality].ValidRofCount > 0)
            {
                while (tryNumber-- > 0)
                {
                    T result = _randomGroups[quality].RandomItem(_poolId, _seedId);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            
            Debug.LogError($"随机条件不满足 ，poolId:{_poolId} maskID: {maskCount}");
            return default(T);
        }

        /// <summary>
        /// 自定义品质等级生成
        /// </summary>
        public List<CardQuality> CustomRandomQuality(int count, CardQuality maxQuality, IList<CardQuality> qualities = null, int randomGroup = 0)
        {
            // Keeps the given qualities first and fills the list up to count with weighted picks
            // that exclude every quality after maxQuality. If qualities already has count or more
            // entries, they are all returned unchanged.
            List<CardQuality> results = new List<CardQuality>();
            if (qualities != null)
            {
                results.AddRange(qualities);
            }

            List<CardQuality> disableList = new List<CardQuality>();
            bool disable = false;
            foreach (CardQuality quality in Enum.GetValues(typeof(CardQuality)))
            {
                if (disable)
                {
                    disableList.Add(quality);
                }
                else
                {
                    // Enum.GetValues yields the values sorted by value. Disable becomes true at
                    // maxQuality and nothing sets it back, so maxQuality stays allowed and every
                    // later value is disabled; with maxQuality as the third value, the fourth and
                    // later values are excluded.
                    disable = quality == maxQuality;
                }
            }
            for (int i = results.Count; i < count; i++)
            {
                results.Add(LevelRandom.RandomItemLevel(randomGroup, disableList));
            }

            return results;
        }

        /// <summary>
        /// 指定等级随机数据节点
        /// </summary>
        public RandomNode<T> RandomNode(int maskCount, CardQuality quality, IList<int> disableKeys = null, object customMask = null)
        {
            // Makes a single attempt with no retry and no log, and returns null when the quality
            // has no group or SetMask rejects it.
            if (_randomGroups.ContainsKey(quality) && _randomGroups[quality].SetMask(maskCount, disableKeys, customMask))
            {
                return _randomGroups[quality].RandomNode(_poolId, _seedId);
            }

            return null;
        }

        public RandomNode<T> RandomNode(int maskCount, List<CardQuality> qualities, IList<int> disableKeys = null,
            object customMask = null)
        {
            List<CardQuality> disableList = new List<CardQuality>();
            foreach (CardQuality que in _randomGroups.Keys)
            {
                // Qualities outside the list are disabled in the same way as those rejected by the
                // mask; qualities must not be null.
                if (!qualities.Contains(que) ||!_randomGroups[que].SetMask(maskCount, disableKeys, customMask))
                {
                    disableList.Add(que);
                }
            }
            CardQuality quality = _levelRandom.RandomItemLevel(_seedId, disableList);
            if (_randomGroups.ContainsKey(quality) && _randomGroups[quality].ValidRofCount > 0)
            {
                // Makes one attempt, without the retry loop of the other overloads.
                return _randomGroups[quality].RandomNode(_poolId, _seedId);
            }

            return null;
        }
        
        
        /// <summary>
        /// 周围品质随机数据节点
        /// </summary>
        public RandomNode<T> RandomNode(int maskCount, IList<int> disableKeys = null, object customMask = null)
        {
            // Makes the same choice as the weighted RandomItem but returns the whole node, which
            // lets RandomItems read its key for isSign.
            int tryNumber = 10;
            List<CardQuality> disableList = new List<CardQuality>();
            foreach (CardQuality que in _randomGroups.Keys)
            {
                if (!_randomGroups[que].SetMask(maskCount, disableKeys, customMask))
                {
                    disableList.Add(que);
                }
            }
            
            CardQuality quality = _levelRandom.RandomItemLevel(_seedId, disableList);
            if (_randomGroups.ContainsKey(quality) && _randomGroups[quality].ValidRofCount > 0)
            {
                while (tryNumber-- > 0)
                {
                    RandomNode<T> result = _randomGroups[quality].RandomNode(_poolId, _seedId);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            
            Debug.LogError($"随机条件不满足 ，poolId:{_poolId} maskID: {maskCount}");
            return null;
        }

        /// <summary>
        /// 指定品质的有效卡牌数量
        /// </summary>
        public int GetPoolValidCount(CardQuality quality, int maskCount, IList<int> disableKeys = null, object customMask = null)
        {
            // Returns 0 when the quality has no group or its mask is rejected.
            if (_randomGroups.ContainsKey(quality) && _randomGroups[quality].SetMask(maskCount, disableKeys, customMask))
            {
                return _randomGroups[quality].ValidRofCount;
            }

            return 0;
        }
        
        /// <summary>
        /// 所有品质的有效卡牌数量
        /// </summary>
        public int GetPoolValidCount(int maskCount, IList<int> disableKeys = null, object customMask = null)
        {
            int count = 0;
            foreach (var key in _randomGroups.Keys)
            {
                CommonRandomGroup<T> group = _randomGroups[key];
                // Only groups whose SetMask succeeds add to the total: with groups holding 3 and 5
                // valid entries and the second rejected, the total is 3.
                if (group.SetMask(maskCount, disableKeys, customMask))
                {
                    count += group.ValidRofCount;
                }
            }

            return count;
        }
    }
    
    /// <summary>
    /// 节点数据
    /// </summary>
    public class RandomNode<T> where T : class
    {
        /// <summary>
        /// Passed to PullItem by RemoveNode, and collected as a disabled key by RandomItems with
        /// isSign.
        /// </summary>
        public int key;//节点的唯一标识
        public T value;//节点具体的数据信息
        
        /// <summary>
        /// -1 means no limit in IsValid.
        /// </summary>
        public int count;//卡牌的数量
        public int weight;//节点权重信息
        /// <summary>
        /// Both bounds are -1 when the node is built from the range string -1.
        /// </summary>
        public int minRange;//节点等级范围
        public int maxRange;

        public int curWeight;//当前权重
        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="key">节点唯一标识</param>
        /// <param name="value">节点具体的数据信息</param>
        /// <param name="count">卡牌的数量</param>
        /// <param name="weight">节点权重信息</param>
        /// <param name="minRange">节点等级下限范围</param>
        /// <param name="maxRange">节点等级上限范围</param>
        public RandomNode(int key, T value, int count, int weight, int minRange, int maxRange)
        {
            this.key = key;
            this.value = value;
            this.count = count;
            this.weight = weight;
            this.minRange = minRange;
            this.maxRange = maxRange;
        }
        
        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="key">节点唯一标识</param>
        /// <param name="value">节点具体的数据信息</param>
        /// <param name="count">卡牌的数量</param>
        /// <param name="weight">节点权重信息</param>
        public RandomNode(int key, T value, int count, int weight, string range)
        {
            this.key = key;
            this.value = value;
            this.count = count;
            this.weight = weight;
            if (range.Equals("-1", StringComparison.OrdinalIgnoreCase))
            {
                minRange = -1;
                maxRange = -1;
            }
            else
            {
                // The string 3,5 gives 3 and 5, and 4 gives 4 and 4; with more than two parts,
                // both bounds come from the first part. A non-numeric part makes int.Parse throw
                // FormatException.
                string[] ranges = range.Split(',');
                minRange = int.Parse(ranges[0]);
                maxRange = int.Parse(ranges.Length ==2 ? ranges[1]:ranges[0]);       
            }
        }
         
        /// <summary>
        /// With count 2, nowCount 0 and 1 are valid and 2 is not; count -1 always passes.
        /// </summary>
        public bool IsValid(int nowCount)
        {
            return count == -1 || nowCount < count;
        }
    }
}
