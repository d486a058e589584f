/*
 * Scores a plant's base data and maps the score to a quality tier. A score is the sum of the data
 * multiplied by a weight set, either PlantDataWeight or an actor's BaseDataOffset, then scaled by
 * the first PlantFactor whose PlantID matches. GetQuality turns a score into a tier, and
 * GetRandomJudgeText picks a line of judge text for an actor and tier.
 */
using UnityEngine;
using System.Collections.Generic;
using FJson;
using Framework.Utils;
using Framework.Utils.Extend;
using Framework.Utils.SingletonTemplate;

namespace Game.Data
{
	[CreateAssetMenu]
    public class JudgeScoreConfig : ScriptableObject
    {
        [System.Serializable]
        public class Data
        {
            public int MinScore;
            public EQualityLevel Quality;
        }
        
        [System.Serializable]
        public class ActorData
        {
           public int ActorID;
           public string Name;
           public PlantBaseData BaseDataOffset;
           public Sprite ActorSprite;
           
           public float PlantJudgeScore(PlantBaseData data)
           {
               return (BaseDataOffset * data).Sum();
           }
        }
        
        [System.Serializable]
        public class PlantFactor
        {
            public int PlantID;
            public float Factor;
            
            public float PlantAdjusted(float finalScore)
            {
                return finalScore * Factor;
            }
        }
        
        [SerializeField] private PlantBaseData PlantDataWeight;
        [SerializeField] private Data[] DataConfig;
        [SerializeField] private ActorData[] ActorDataConfig;
        [SerializeField] private PlantFactor[] PlantFactorConfig;
        
        /// <summary>
        /// Builds a new list from the array on every access.
        /// </summary>
        public List<ActorData> ActorDataList => new List<ActorData>(ActorDataConfig);
        /// <summary>
        /// Returns the first entry whose MinScore the score reaches, so entries need to run from
        /// the highest MinScore down. With 80 → A then 60 → B, a score of 70 gives B, and the
        /// result falls back to D when no entry matches.
        /// </summary>
        public EQualityLevel GetQuality(float score)
        {
            for (int i = 0; i < DataConfig.Length; i++)
            {
                if(score >= DataConfig[i].MinScore) return DataConfig[i].Quality;
            }
            return EQualityLevel.D;
        }

        public EQualityLevel GetQuality(PlantBaseData data, int plantId)
        {
            return GetQuality(GetFinalScore(data, plantId));
        }

        public float GetFinalScore(PlantBaseData data, int plantId)
        {
            var dataWeighted = data * PlantDataWeight;
            return PlantAdjusted(dataWeighted.Sum(), plantId);
        }

        public float PlantJudgeScore(PlantBaseData data, int plantId, ActorData actorData)
        {
            return PlantAdjusted((actorData.BaseDataOffset * data).Sum(), plantId);
        }

        /// <summary>
        /// Multiplies by the first matching plant factor, so a factor of 1.2 turns 50 into 60; a
        /// plant with no entry keeps its score.
        /// </summary>
        private float PlantAdjusted(float finalScore, int plantId)
        {
            for (int i = 0; i < PlantFactorConfig.Length; i++)
            {
                if (PlantFactorConfig[i].PlantID == plantId)
                {
                    return PlantFactorConfig[i].PlantAdjusted(finalScore);
                }
            }

            return finalScore;
        }

        /// <summary>
        /// Collects the dialog of every row for this actor whose JudgePoints equals the tier's
        /// integer value, then picks one through RandomGet.
        /// </summary>
        public string GetRandomJudgeText(int actorId, EQualityLevel eQualityLevel)
        {
            var rows = MgrBase<RofManagerConfig>.Instance.RofJudgeTextTable.GetAllRow();
            var list = new List<string>();
            foreach (var row in rows)
            {
                if (row.ActorID == actorId && row.JudgePoints == (int)eQualityLevel)
                {
                    list.Add(row.Dialogs);
                }
            }
            
            return list.RandomGet();
        }
    }
}
