/*
 * Results screen for a finished cultivation. OnOpenView reads the account's current plant and
 * shows its grade, its rounded final score and one line per judge. It then appends a history
 * record for the crop, grants gold equal to the score, clears the plant and saves. It has to open
 * while the account still holds the cultivating plant, because it clears that plant itself. The
 * Next button opens the settlement panel and closes this view.
 */
using System;
using System.Collections.Generic;
using Framework.Save;
using Framework.UI;
using Game.Data;
using IcecreamView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Views
{
    /// <summary>
    /// 评定大会：显示品质、最终评分和每位评委的评分与评语。打开时记录这次培养、发放评分金币并结束培养。
    /// </summary>
    public class EvaluationPendingPanel : IC_AbstractModule
    {
        [SerializeField] private TextMeshProUGUI Grade;
        [SerializeField] private TextMeshProUGUI Score;
        [SerializeField] private TextMeshProUGUI[] JudgeTexts;
        [SerializeField] private Button NextBtn;

        public override void OnInitView()
        {
            NextBtn.onClick.AddListener(OnNextBtnClick);
        }

        public override void OnOpenView(IC_ViewData parameters)
        {
            var gameData = Account.Instance.AccountGameData;
            var plant = gameData.CultivateData;
            var judgeConfig = GameConstConfig.Instance.JudgeScoreConfig;
            EQualityLevel grade = plant.GetQualityLevel();
            int score = Mathf.RoundToInt(plant.FinalScore);
            Grade.text = grade.ToString();
            Score.text = score.ToString();
            var actors = judgeConfig.ActorDataList;
            // Only as many judges are shown as there are both text slots and configured judges;
            // any extra slots keep whatever text they already had.
            for (int i = 0; i < JudgeTexts.Length && i < actors.Count; i++)
            {
                float judgeScore = judgeConfig.PlantJudgeScore(plant.plantBaseData, plant.CurrCropId, actors[i]);
                JudgeTexts[i].text = $"{actors[i].Name} {Mathf.RoundToInt(judgeScore)}\n{judgeConfig.GetRandomJudgeText(actors[i].ActorID, grade)}";
            }

            // 记录本次培养：最佳品质与最少花费各只标记一条，相同时保留更早的记录
            string key = plant.CurrCropId.ToString();
            if (!gameData.PlantHistoryDataDict.TryGetValue(key, out var history))
            {
                history = new List<PlantHistoryData>();
                gameData.PlantHistoryDataDict[key] = history;
            }
            // The new record takes the quality mark only if its grade compares strictly below
            // every earlier grade, and the cost mark only if its cost is strictly below every
            // earlier cost, so on a tie the older record keeps the mark. On an empty history both
            // checks are true, so the first record gets both marks.
            bool isMaxQuality = history.TrueForAll(h => grade < h.qualityLevel);
            bool isMinLostMoney = history.TrueForAll(h => plant.TotalCost < h.lostMoney);
            foreach (var h in history)
            {
                // A mark taken by the new record is cleared from every older one, leaving one
                // holder per mark: with earlier costs 50 then 40, the 40 record takes the cost
                // mark from the 50 record.
                h.isMaxQuality &= !isMaxQuality;
                h.isMinLostMoney &= !isMinLostMoney;
            }
            var record = new PlantHistoryData();
            // history.Count + 1 is the new record's 1-based position in this crop's list.
            record.Init(grade, plant.TotalCost, score, history.Count + 1, isMaxQuality, isMinLostMoney);
            history.Add(record);
            EventManager.Instance.SendEvent(UIEventId.AddGoldUI, score);

            // 结束培养，清空主页上的植物
            gameData.CultivateData = null;
            // These run after CultivateData is set to null, so they see no plant; saving last
            // stores the new history record together with the cleared plant.
            RenderSystem.Instance.Init();
            RenderSystem.Instance.Render();
            Account.Instance.Save(SaveData.AccountGameData);
        }

        public override void OnCloseView()
        {
        }

        private void OnNextBtnClick()
        {
            UIManager.Instance.OpenView("SettlementPanel");
            ViewConnector.CloseView();
        }
    }
}
