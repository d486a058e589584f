/*
 * Picks a CardQuality at random in proportion to per-quality weights. The constructor keeps only
 * those qualities in the given list that have a weight, and RefreshWeight turns those weights into
 * the running totals that the draw compares against. AddWeight changes one weight and rebuilds the
 * totals, and an optional mask draws over only the unmasked qualities.
 */
using System.Collections.Generic;
using System.RandomPool;
using FJson;


namespace Game
{ 
    /// <summary>
    /// 等级随机器（使用权重）
    /// </summary>
    public class LevelRandom
    {
        /// 等级权重字典<=默认权重 
        private LiteDictionary<CardQuality, int> _levelDic;

        private Dictionary<CardQuality, int> _weightDic;

        private int _weightSum;

        public LevelRandom(Dictionary<CardQuality, int> levelDic, IList<CardQuality> commonRandomGroups)
        {
            _weightDic = new Dictionary<CardQuality, int>();
            _levelDic = new LiteDictionary<CardQuality, int>();
            
            foreach (var randomGroup in commonRandomGroups)
            {
                if (levelDic.TryGetValue(randomGroup, out int weight) )
                {
                    _levelDic[randomGroup] = weight;
                }
            }
            RefreshWeight();
        }

        #region WeightSystem

        /// <summary>
        /// For example, N 6, R 3, SR 1 give totals 6, 9, 10 and a _weightSum of 10.
        /// </summary>
        private void RefreshWeight()
        {
            _weightDic.Clear();
            _weightSum = 0;
            foreach (CardQuality key in _levelDic.Keys)
            {
                _weightSum += _levelDic[key];
                _weightDic[key] = _weightSum;
            }
        }

        public void AddWeight(CardQuality quality, int weight)
        {
            _levelDic[quality] += weight;
            RefreshWeight();
        }

        #endregion
     

        /// <summary>
        /// Compares the roll with each running total divided by _weightSum and takes the first
        /// total the roll does not exceed. With totals 6, 9, 10 a roll of 0.75 gives R, and N is
        /// returned when nothing matches.
        /// </summary>
        public CardQuality RandomItemLevel(int seedId)
        {
            var weight = RandomUtils.RandomFloat();
            CardQuality level = CardQuality.N;
            foreach (CardQuality key in _weightDic.Keys)
            {
                int value = _weightDic[key];
                if (weight <= value * 1f / _weightSum)
                {
                    level = key;
                    break;
                }
            }

            return level;
        }

        /// <summary>
        /// A null or empty mask falls through to the plain draw. Otherwise masked qualities are
        /// skipped while building fresh running totals and the roll is scaled by their sum; N comes
        /// back if every quality is masked or has no weight.
        /// </summary>
        public CardQuality RandomItemLevel(int seedId, List<CardQuality> maskLevel)
        {
            CardQuality result = CardQuality.N;

            if (maskLevel == null || maskLevel.Count == 0)
            {
                return RandomItemLevel(seedId);
            }

            Dictionary<CardQuality, int> tempDic = new Dictionary<CardQuality, int>();
            int sum = 0;
            foreach (CardQuality key in _levelDic.Keys)
            {
                if (maskLevel.Contains(key)) continue;
                sum += _levelDic[key];
                tempDic[key] = sum;
            }

            if (sum != 0)
            {
                float weight = RandomUtils.RandomFloat() * sum;
                foreach (CardQuality key in tempDic.Keys)
                {
                    int value = tempDic[key];
                    if (weight <= value)
                    {
                        result = key;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
