/*
 * RandomUtils wraps UnityEngine.Random for floats, ints and chance rolls. WeightRandomPool adapts
 * CommonRandomPool, which groups entries by CardQuality, to plain id and weight pairs. Every entry
 * goes into one CardQuality.N group with level weight 100, and draws return the chosen node's Id.
 * The nested WeightCommonRandomPool builds that group when the base constructor did not.
 */
using Game;
using Game.Data;
using System.Collections.Generic;
using UnityEngine;

namespace System.RandomPool
{
    public static class RandomUtils
    {
        public static float RandomFloat()
        {
            // Range with float bounds includes both ends, so the result lies in [0, 1].
            return 1 - UnityEngine.Random.Range(0f, 1f);
        }

        public static bool HasRandom(float rate)
        {
            // A rate of 1 or more always passes, and a negative rate never does.
            return RandomFloat() <= rate;
        }

        public static int RandomInt(int min, int max)
        {
            // The int overload excludes max: RandomInt(2, 5) returns 2, 3 or 4.
            return UnityEngine.Random.Range(min, max);
        }

        public static int RandomInt(int max)
        {
            return UnityEngine.Random.Range(0, max);
        }

        public static int RandomInt()
        {
            return UnityEngine.Random.Range(0, int.MaxValue);
        }

        /// <summary>
        /// A float from min to max inclusive.
        /// </summary>
        public static float RandomFloat(float min, float max)
        {
            return RandomFloat() * (max - min) + min;
        }

        public static int RandomFloat(float min, float max, int maxInt)
        {
            // The value is truncated, then wrapped. With min 0, max 10 and a roll of 0.73 it
            // becomes 7.3, then 7, then 7 % 4 = 3 for maxInt 4; a maxInt of 0 throws
            // DivideByZeroException.
            return (int)(RandomFloat() * (max - min) + min) % maxInt;
        }
    }

    /// <summary>
    /// 权重随机池
    /// </summary>
    public class WeightRandomPool
    {
        public class WeightNode
        {
            public int Id;
            public int Weight;
        }

        private WeightCommonRandomPool _weightCommonRandomPool;

        public WeightRandomPool()
        {
            CommonPoolConfig<WeightNode> commonPoolConfig = new CommonPoolConfig<WeightNode>();
            // No N level is set here, so the derived constructor creates an empty N group.
            commonPoolConfig.poolLevelWeight = new Dictionary<CardQuality, int>();
            _weightCommonRandomPool = new WeightCommonRandomPool(commonPoolConfig, 0, 0);
        }

        public WeightRandomPool(IList<int> ids, IList<int> weights)
        {
            CommonPoolConfig<WeightNode> commonPoolConfig = new CommonPoolConfig<WeightNode>();
            commonPoolConfig.poolLevelWeight[CardQuality.N] = 100;
            commonPoolConfig.poolContents[CardQuality.N] = new List<RandomNode<WeightNode>>();
            // Ids and weights are paired by index, so weights needs at least ids.Count entries.
            for (int i = 0; i < ids.Count; i++)
            {
                int id = ids[i];
                int weight = weights[i];
                commonPoolConfig.poolContents[CardQuality.N].Add(new RandomNode<WeightNode>(id,
                    new WeightNode() { Id = id, Weight = weight }, -1, weight, "-1"));
            }

            _weightCommonRandomPool = new WeightCommonRandomPool(commonPoolConfig, 0, 0);
        }

        public WeightRandomPool(IList<RandomNode<WeightNode>> nodes)
        {
            CommonPoolConfig<WeightNode> commonPoolConfig = new CommonPoolConfig<WeightNode>();
            commonPoolConfig.poolLevelWeight[CardQuality.N] = 100;
            // The given list is copied into the group.
            commonPoolConfig.poolContents[CardQuality.N] = new List<RandomNode<WeightNode>>(nodes);

            _weightCommonRandomPool = new WeightCommonRandomPool(commonPoolConfig, 0, 0);
        }


        public void PutNode(int id, int weight)
        {
            _weightCommonRandomPool.PutNode(new RandomNode<WeightNode>(id,
                    new WeightNode() { Id = id, Weight = weight }, -1, weight, "-1"), CardQuality.N);
        }

        public int RandomNode(IList<int> disableKeys = null)
        {
            // Draws from the N group only; disableKeys passes through to the base pool.
            return _weightCommonRandomPool.RandomItem(-1, CardQuality.N, disableKeys).Id;
        }

        public List<int> RandomNodes(int count, IList<int> disableKeys = null)
        {
            List<int> keys = new List<int>();
            var array = _weightCommonRandomPool.RandomItems(-1, count, false, null, disableKeys);
            for (int i = 0; i < array.Count; i++)
            {
                var node = array[i];
                keys.Add(node.Id);
            }

            return keys;
        }

        private class WeightCommonRandomPool : CommonRandomPool<WeightNode>
        {
            /// <summary>
            /// Keeps the N group the base built from the given entries; for a config without one it
            /// builds an empty group for CardQuality.N with mask -1, and level weights containing
            /// only N, so every draw lands in that group.
            /// </summary>
            public WeightCommonRandomPool(CommonPoolConfig<WeightNode> config, int poolId, int seedId)
                : base(config, poolId, seedId)
            {
                // A config that already produced an N group is kept as the base built it.
                if (_randomGroups.ContainsKey(CardQuality.N)) return;
                // These assignments change the caller's config object too.
                config.poolContents = new Dictionary<CardQuality, List<RandomNode<WeightNode>>>();
                config.poolContents[CardQuality.N] = new List<RandomNode<WeightNode>>();
                config.poolLevelWeight = new Dictionary<CardQuality, int>();
                config.poolLevelWeight[CardQuality.N] = 100;

                _poolId = poolId;
                _seedId = seedId;
                _randomGroups = new Dictionary<CardQuality, CommonRandomGroup<WeightNode>>();
                var randomGroup = new CommonRandomGroup<WeightNode>(poolId);
                _randomGroups[CardQuality.N] = randomGroup;
                _randomGroups[CardQuality.N].SetMask(-1);

                // LevelRandom gets only the N level, so level selection always picks N.
                _levelRandom = new LevelRandom(config.poolLevelWeight, new List<CardQuality>(_randomGroups.Keys));
            }
        }
    }
}
