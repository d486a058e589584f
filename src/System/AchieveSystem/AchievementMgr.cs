/*
 * Records achievement progress in the account's game data and detects newly met achievements. Push
 * adds to a code's counter and UpdateCode overwrites it; both then scan every row of the
 * achievement table. A row that is not yet earned and whose code count has reached its target is
 * queued in CurAchievementCompletes, and its ID is recorded as earned. After the scan, a non-empty
 * queue causes a save and opens the AchievementTip view. Nothing here dequeues entries.
 */
using System.Collections.Generic;
using Framework.Save;
using Framework.Utils.SingletonTemplate;
using Game;
using IcecreamView;

namespace System.AchieveSystem
{
    public class AchievementMgr : MgrBase<AchievementMgr>
    {
        public Queue<RofAchievementRow> CurAchievementCompletes;

        protected override void OnCreateMgr()
        {
            CurAchievementCompletes = new Queue<RofAchievementRow>();
        }

        public void Push(AchievementCode code, long count = 1)
        {
            Account.Instance.AccountGameData.AchievementData.AddCode(code, count);
            CheckAchieve();
        }

        /// <summary>
        /// Overwrites the counter, so a smaller value lowers progress, but achievements already
        /// earned stay in AchieveIDs.
        /// </summary>
        public void UpdateCode(AchievementCode code, int count = 1)
        {
            Account.Instance.AccountGameData.AchievementData.SetCode(code, count);
            CheckAchieve();
        }

        private void CheckAchieve()
        {
            AchievementData data = Account.Instance.AccountGameData.AchievementData;
            RofTable<RofAchievementRow> table = RofManagerConfig.Instance.RofAchievementTable;
            for (int i = 0; i < table.RowNum; i++)
            {
                RofAchievementRow row = table.GetDataByRow(i);
                // Skipping earned IDs keeps a row from being queued again as its count keeps
                // rising.
                if (data.HasAchievement(row.ID)) continue;
                AchievementCode code = (AchievementCode)row.AchievementCode;
                // GetCodeInfo makes a zero entry for a code never pushed, so a target of 0 or less
                // is met on the first scan. Example: count 5 against TargetValue 5 completes the
                // row.
                if (data.GetCodeInfo(code).Count >= row.TargetValue)
                {
                    UnityEngine.Debug.Log("达成 成就:" + row.Key);
                    CurAchievementCompletes.Enqueue(row);
                    data.AchieveIDs.Add(row.ID);
                    CheckAwardGold(row);
                }
            }

            // Tests the whole queue, not just this scan, so entries left from earlier completions
            // also cause a save and the view to open again.
            if (CurAchievementCompletes.Count > 0)
            {
                Account.Instance.Save(SaveData.AccountGameData);
                SingletonBase<IC_Controller, Framework.UI.UIManager>.Instance.OpenView("AchievementTip");
            }
        }

        private void CheckAwardGold(RofAchievementRow row)
        {
        }


        public long GetAchieveCount(int achievementCode)
        {
            return Account.Instance.AccountGameData.AchievementData
                .GetCodeInfo((AchievementCode)achievementCode).Count;
        }

        public AchievementData GetAchievementData()
        {
            return Account.Instance.AccountGameData.AchievementData;
        }
    }
}
