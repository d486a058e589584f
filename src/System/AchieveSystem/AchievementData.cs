/*
 * Holds achievement progress as a list of IDs already earned and one counter entry per achievement
 * code. AddCode and SetCode both go through GetCodeInfo, so they work on codes never seen before.
 */
using System.Collections.Generic;
using Framework.Save;
using Framework.Utils;

namespace System.AchieveSystem
{
    public class AchievementData
    {
        public List<int> AchieveIDs;

        public List<AchievementInfo> AchievementInfos;

        public AchievementData()
        {
            AchieveIDs = new List<int>();
            AchievementInfos = new List<AchievementInfo>();
        }

        /// <summary>
        /// Linear search that returns the live entry, so callers change it in place. An unseen code
        /// gets a new zero-count entry appended, so even a read-only lookup grows the list.
        /// </summary>
        public AchievementInfo GetCodeInfo(AchievementCode code)
        {
            for (int i = 0; i < AchievementInfos.Count; i++)
            {
                if (AchievementInfos[i].Code == code)
                {
                    return AchievementInfos[i];
                }
            }

            AchievementInfo info = new AchievementInfo()
            {
                Code = code,
                Count = 0,
            };
            AchievementInfos.Add(info);
            return info;
        }

        public void AddCode(AchievementCode code, long count)
        {
            AchievementInfo info = GetCodeInfo(code);
            info.Count += count;
        }

        public void SetCode(AchievementCode code, long count)
        {
            AchievementInfo info = GetCodeInfo(code);
            info.Count = count;
        }

        /// <summary>
        /// Linear scan of AchieveIDs; the list itself does not stop the same ID being added twice.
        /// </summary>
        public bool HasAchievement(int id)
        {
            return AchieveIDs.Contains(id);
        }
    }

    public class AchievementInfo
    {
        public AchievementCode Code;

        public long Count;
    }
}
