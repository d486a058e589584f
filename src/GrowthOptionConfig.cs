/*
 * Turns RofManagerConfig's growth stage and growth option tables into menu data for one
 * environment type of one crop stage. A stage is found by its position among the rows sharing a
 * CropID, in table order; a type is available when that stage's matching column is neither empty
 * nor the text "null". That column is parsed into float multipliers, and option rows are tied to a
 * type by comparing their Type column with the type's name in GrowthOptionName.
 * GrowthOptionMenuData bundles these, and GetPlantPerData scales the chosen option row by the
 * multiplier at the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using Framework.Utils.SingletonTemplate;

[CreateAssetMenu()]
public class GrowthOptionConfig : SingleScriptableObject<GrowthOptionConfig>
{
    [System.Serializable]
    public enum EType
    {
        Light,
        Temperature,
        Humidity,
        Gravity,
        Nutrient,
        Radiation,
        Oxygen,
    }

    /// <summary>
    /// Each of the seven enum values has an entry; the strings must equal the Type column text of
    /// option rows, since GetOptionRows and GetImagePath match on them.
    /// </summary>
    private static readonly Dictionary<EType, string> GrowthOptionName = new()
    {
        { EType.Light, "光照" },
        { EType.Temperature, "温度" },
        { EType.Humidity, "湿度" },
        { EType.Gravity, "引力" },
        { EType.Nutrient, "营养液" },
        { EType.Radiation, "辐照" },
        { EType.Oxygen, "氧气" },
    };

    public class GrowthOptionMenuData
    {
        public int StageId;
        public EType OptionType;
        public int CurIndex;
        public List<float> OptionsIdOffset;
        public string ImagePath;

        /// <summary>
        /// Filled on first read of GrowthOption and reused afterwards.
        /// </summary>
        List<RofGrowthOptionsRow> _growthOptions;
        public List<RofGrowthOptionsRow> GrowthOption
        {
            get
            {
                if (_growthOptions == null)
                {
                    _growthOptions = GetOptionRows(OptionType);
                }
                return _growthOptions;
            }
        }

        /// <summary>
        /// CurIndex must be a valid index into both GrowthOption and OptionsIdOffset; when the
        /// offsets fell back to the single 1f, only index 0 is valid there.
        /// </summary>
        public Game.Data.PlantBaseData GetPlantPerData()
        {
            // 根据加成修改基础环境数据
            return Game.Data.PlantBaseData.FromRofGrowthOption(GrowthOption[CurIndex]) * OptionsIdOffset[CurIndex];
        }
    }

    public string GetGrowthOptionName(EType type)
    {
        return GrowthOptionName[type];
    }

    // 获取当前阶段
    private int GetStageId(int cropId, int stageIndex)
    {
        // stageIndex counts among this crop's rows in table order: with crop rows at table
        // positions 2, 7 and 9, stageIndex 1 picks the row at position 7.
        List<RofGrowthStagesRow> curStage = MgrBase<RofManagerConfig>.Instance.RofGrowthStagesTable.GetAllRow().FindAll(x => x.CropID == cropId);
        RofGrowthStagesRow curStageRow = curStage.Count > stageIndex ? (curStage[stageIndex]) : null;
        // -1 marks no such stage, returned when stageIndex is not below the number of rows found.
        if (curStageRow == null) return -1;

        return curStageRow.ID;
    }

    public static List<RofGrowthOptionsRow> GetOptionRows(EType type)
    {
        return MgrBase<RofManagerConfig>.Instance.RofGrowthOptionsTable.GetAllRow().FindAll(x => x.Type == GrowthOptionName[type]);
    }

    private List<EType> GetAvailableGrowthTypes(int cropId, int stageIndex)
    {
        var growthStage = GetStageId(cropId, stageIndex);
        // An unknown stage hands -1 to this lookup; only a null row is treated as missing.
        var growthStageRow = MgrBase<RofManagerConfig>.Instance.RofGrowthStagesTable.GetDataByID(growthStage);
        List<EType> types = new();
        if (growthStageRow != null)
        {
            // Every column is tested the same way, so types come out in enum order, Light first
            // and Oxygen last.
            if (!string.IsNullOrEmpty(growthStageRow.Light) && !growthStageRow.Light.Equals("null"))
            {
                types.Add(EType.Light);
            }
            if (!string.IsNullOrEmpty(growthStageRow.Temperature) && !growthStageRow.Temperature.Equals("null"))
            {
                types.Add(EType.Temperature);
            }
            if (!string.IsNullOrEmpty(growthStageRow.Humidity) && !growthStageRow.Humidity.Equals("null"))
            {
                types.Add(EType.Humidity);
            }
            if (!string.IsNullOrEmpty(growthStageRow.Gravity) && !growthStageRow.Gravity.Equals("null"))
            {
                types.Add(EType.Gravity);
            }
            if (!string.IsNullOrEmpty(growthStageRow.Nutruent) && !growthStageRow.Nutruent.Equals("null"))
            {
                types.Add(EType.Nutrient);
            }
            if (!string.IsNullOrEmpty(growthStageRow.Radiation) && !growthStageRow.Radiation.Equals("null"))
            {
                types.Add(EType.Radiation);
            }
            if (!string.IsNullOrEmpty(growthStageRow.Oxygen) && !growthStageRow.Oxygen.Equals("null"))
            {
                types.Add(EType.Oxygen);
            }
        }

        return types;
    }

    private List<float> GetGrowthOptionOffset(int cropId, int stageIndex, EType type)
    {
        var growthStage = GetStageId(cropId, stageIndex);
        RofGrowthStagesRow growthStageRow = MgrBase<RofManagerConfig>.Instance.RofGrowthStagesTable.GetDataByID(growthStage);
        // Each failure path returns one multiplier of 1f, so callers get at least one entry.
        if (growthStageRow == null)
        {
            return new List<float>() { 1f };
        }
        string rawValue = GetFieldValueByType(growthStageRow, type);
        if (string.IsNullOrEmpty(rawValue) || rawValue.Equals("null"))
        {
            return new List<float>() { 1f };
        }

        // Tokens that fail to parse are dropped: decoded text "0.8,x,1.2" gives [0.8, 1.2].
        var parsedValues = DecodeRangeSignNumList(rawValue);
        if (parsedValues.Count <= 0)
        {
            return new List<float>() { 1f };
        }

        return parsedValues;
    }

    private string GetFieldValueByType(RofGrowthStagesRow growthStageRow, EType type)
    {
        // Any value outside the seven listed yields an empty string, which the caller treats like
        // a missing column.
        return type switch
        {
            EType.Light => growthStageRow.Light,
            EType.Temperature => growthStageRow.Temperature,
            EType.Humidity => growthStageRow.Humidity,
            EType.Gravity => growthStageRow.Gravity,
            EType.Nutrient => growthStageRow.Nutruent,
            EType.Radiation => growthStageRow.Radiation,
            EType.Oxygen => growthStageRow.Oxygen,
            _ => string.Empty,
        };
    }

    public GrowthOptionMenuData CreateGrowthOptionData(int cropId, int stageIndex, EType type, int defaultIndex = -1)
    {
        // CurIndex starts at defaultIndex, -1 unless passed, so it must be set before
        // GetPlantPerData is called.
        return new GrowthOptionMenuData()
        {
            OptionsIdOffset = GetGrowthOptionOffset(cropId, stageIndex, type),
            StageId = GetStageId(cropId, stageIndex),
            OptionType = type,
            CurIndex = defaultIndex,
            ImagePath = GetImagePath(type)
        };
    }

    public List<EType> GetAvailableGrowthTypesForStage(int cropId, int stageIndex)
    {
        return GetAvailableGrowthTypes(cropId, stageIndex);
    }

    public string GetImagePath(EType type)
    {
        // Returns the BigImage of the first matching row in table order, or an empty string when
        // none matches.
        foreach (var item in MgrBase<RofManagerConfig>.Instance.RofGrowthOptionsTable.GetAllRow())
        {
            if (item.Type == GetGrowthOptionName(type))
            {
                return item.BigImage;
            }
        }
        return "";
    }

    public List<RofGrowthStagesRow> GetAllStageWithCropId(int cropId)
    {
        var result = new List<RofGrowthStagesRow>();
        // Yields the same rows, in the same order, that GetStageId indexes into.
        var growthStages = MgrBase<RofManagerConfig>.Instance.RofGrowthStagesTable.GetAllRow();
        for (int i = 0; i < growthStages.Count; i++)
        {
            var growthStage = growthStages[i];
            if (growthStage.CropID == cropId)
            {
                result.Add(growthStage);
            }
        }

        return result;
    }

    /// <summary>
    /// Expands the range text with FJson, then keeps every comma-separated token that parses as a
    /// float (with a point as the decimal mark, whatever the device's culture) and silently drops
    /// the rest.
    /// </summary>
    private static List<float> DecodeRangeSignNumList(string value)
    {
        // Empty or "null" input gives an empty list, not the 1f fallback; GetGrowthOptionOffset
        // adds that itself.
        List<float> result = new();
        if (string.IsNullOrEmpty(value) || value.Equals("null"))
        {
            return result;
        }

        var decodedValue = FJson.StringUtils.DecodeRangeNum(value);
        var splitValues = decodedValue.Split(',');
        foreach (var raw in splitValues)
        {
            if (float.TryParse(raw, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float parsed))
            {
                result.Add(parsed);
            }
        }

        return result;
    }
}
