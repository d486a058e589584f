/*
 * Extension methods for randomising lists with UnityEngine.Random: shuffling, picking or inserting
 * at random positions, and weighted picks. The weighted methods share one scheme: sum the weights,
 * roll an integer in [0, total), then walk the weights and subtract each one until the roll falls
 * inside a weight. A 0 to 4 roll against weights [1, 4] lands in the first slot only on 0 and in
 * the second on 1 through 4. The single, repeated and unique weighted picks differ only in how
 * many rolls they make and whether a picked entry is removed before the next roll.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace Framework.Utils.Extend
{
	public static class ListExtend
	{
        /// <summary>
        /// Fisher–Yates shuffle from the back: each slot i swaps with a random slot in 0..i, since
        /// the int Range excludes its max. With isNew the copy is shuffled and returned and the
        /// caller's list is untouched; otherwise the list is shuffled in place and the same
        /// reference is returned.
        /// </summary>
        public static IList<T> Shuffle<T>(this IList<T> list,bool isNew = false)
		{
            if (isNew)
            {
                list = new List<T>(list);
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                int index = Random.Range(0, i + 1);
                (list[i], list[index]) = (list[index], list[i]);
            }
            return list;
        }

        /// <summary>
        /// Takes up to count distinct elements in random order by shuffling a copy and taking its
        /// head. A count above the list size is clamped, so asking 10 of 3 gives all 3 shuffled.
        /// The source list is never reordered.
        /// </summary>
        public static List<T> RandomGetRange<T>(this List<T> list, int count)
        {
            count = Unity.Mathematics.math.min(count, list.Count);
            List<T> resultList = new(list);
            Shuffle(resultList);
            return resultList.GetRange(0, count);
        }
        
        //随机获取list中一个元素
        public static T RandomGet<T>(this List < T > list)
        {
            // Range(0, Count) excludes Count, so every index is a valid position when the list has
            // elements.
            int index = UnityEngine.Random.Range(0, list.Count);
            return (list[index]);
        }

        public static IList<T> RandomInsert<T>(this IList<T> list, T value)
        {
            // The upper bound is Count + 1 so that appending at the end is one of the possible
            // positions.
            list.Insert(UnityEngine.Random.Range(0, list.Count + 1), value);
            return list;
        }
        
        /// <summary>
        /// 数列带权随机获取
        /// </summary>
        /// <param name="list"></param>
        /// <param name="weightList"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T WeightRandomList<T>(this IList<T> list, IList<int> weightList)
        {
          
            if (list.Count != weightList.Count)
            {
                throw new Exception("list and weightList length not equal");
            }

            // The pick here matches list[i] to weightList[i]. With weights [1, 3, 6] the total is
            // 10, and a roll of 5 goes 5 - 1 = 4, then 4 - 3 = 1, then 1 < 6, so it picks item 2.
            // Rolls 0, 1 to 3 and 4 to 9 pick items 0, 1 and 2.
            int totalWeight = 0;
            for (int i = 0; i < weightList.Count; i++)
            {
                totalWeight += weightList[i];
            }
            int randomWeight = UnityEngine.Random.Range(0, totalWeight);
            for (int i = 0; i < weightList.Count; i++)
            {
                if (randomWeight < weightList[i])
                {
                    return list[i];
                }

                randomWeight -= weightList[i];
            }
            // Reached only when no weight took the roll, in which case the type's default is
            // returned.
            return default(T);
        }

        /// <summary>
        /// Draws count times with replacement, so the same element can appear several times. The
        /// total is summed once because the weights never change between draws.
        /// </summary>
        public static T[] WeightRandomList<T>(this IList<T> list, IList<int> weightList, int count)
        {
          
            if (list.Count != weightList.Count)
            {
                throw new Exception("list and weightList length not equal");
            }
            int totalWeight = 0;
            for (int i = 0; i < weightList.Count; i++)
            {
                totalWeight += weightList[i];
            }

            T[] tList = new T[count];

            for (int i = 0; i < count; i++)
            {
                int randomWeight = UnityEngine.Random.Range(0, totalWeight);
                for (int j = 0; j < weightList.Count; j++)
                {
                    if (randomWeight < weightList[j])
                    {
                        tList[i] = list[j];
                        break;
                    }

                    randomWeight -= weightList[j];
                }
                
            }
            
         
            return tList;

        }

        public static T[] WeightRandomList<T>(this IList<T> list, IList<int> weightList, int count, bool unique)
        {
            
            if (list.Count != weightList.Count)
            {
                throw new Exception("list and weightList length not equal");
            }
            // This check runs before the unique branch, so it also applies to calls that pass
            // unique = false.
            if (count > list.Count)
            {
                throw new Exception("count cannot be greater than list length");
            }
            if (!unique)
            {
                return WeightRandomList(list, weightList, count);
            }

            T[] tList = new T[count];
            // Copies are changed as picks are made, so each picked element and its weight leave
            // both lists together and the indexes stay aligned. The caller's lists are unchanged.
            List<T> tempList = new List<T>(list);
            List<int> tempWeightList = new List<int>(weightList);
            for (int i = 0; i < count; i++)
            {
                if (tempList.Count == 0)
                {
                    break;
                }
                int totalWeight = 0;
                for (int j = 0; j < tempWeightList.Count; j++)
                {
                    totalWeight += tempWeightList[j];
                }
                // Once the remaining weights sum to zero or less the weighted walk cannot choose,
                // so one of the remaining elements is taken uniformly instead.
                if (totalWeight <= 0)
                {
                    int randomIndex = UnityEngine.Random.Range(0, tempList.Count);
                    tList[i] = tempList[randomIndex];
                    tempList.RemoveAt(randomIndex);
                    tempWeightList.RemoveAt(randomIndex);
                }
                else
                {
                    // The total is summed again on every pass because the previous pick removed
                    // its weight. With [1, 3, 6] a first pick of item 2 leaves [1, 3] and a total
                    // of 4.
                    int randomWeight = UnityEngine.Random.Range(0, totalWeight);
                    int selectedIndex = 0;
                    for (int j = 0; j < tempWeightList.Count; j++)
                    {
                        if (randomWeight < tempWeightList[j])
                        {
                            selectedIndex = j;
                            break;
                        }
                        randomWeight -= tempWeightList[j];
                    }
                    tList[i] = tempList[selectedIndex];
                    tempList.RemoveAt(selectedIndex);
                    tempWeightList.RemoveAt(selectedIndex);
                }
            }
            return tList;
        }

        /// <summary>
        /// Here the list is itself the weight list, and the result holds the chosen indexes, with
        /// repeats. With weights [2, 0, 5], index 1 can never be returned. An empty weight list
        /// returns an empty result whatever count is.
        /// </summary>
        public static List<int> WeightRandomRangeToIndexAry(this IList<int> list, int count)
        {
            if (list.Count == 0)
            {
                return new List<int>();
            }
            
            List<int> tList = new List<int>();
            int totalWeight = 0;
            for (int i = 0; i < list.Count; i++)
            {
                totalWeight += list[i];
            }
            for (int i = 0; i < count; i++)
            {
                int randomWeight = UnityEngine.Random.Range(0, totalWeight);
                for (int j = 0; j < list.Count; j++)
                {
                    if (randomWeight < list[j])
                    {
                        tList.Add(j);
                        break;
                    }
                    randomWeight -= list[j];
                }
            }
            return tList;
        }
	}
}
