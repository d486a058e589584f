/*
 * Holds five float plant attributes and builds them from three kinds of table rows: crop base
 * values, growth-option bonuses, and a weight list decoded from a news-event row. The operators
 * work field by field and always return a new struct, leaving both operands unchanged. Values can
 * be added or subtracted, then scaled by a float, by another PlantBaseData or by an int list. Sum
 * collapses the result into one score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FJson;

namespace Game.Data
{
	[System.Serializable]
	public struct PlantBaseData
	{
		public float Appearance;
		public float Taste;
		public float Quality;
		public float Storage;
		public float Nutrition;

		public static PlantBaseData FromRofCrop(RofCropsRow row)
		{
			return new PlantBaseData()
			{
				Appearance = row.Appearance,
				Taste = row.Taste,
				Quality = row.Quality,
				Storage = row.Storage,
				Nutrition = row.Nutrition
			};
		}
		
		/// <summary>
		/// Maps the bonus columns onto the same five fields, so a growth option can be added to
		/// crop values with the + operator.
		/// </summary>
		public static PlantBaseData FromRofGrowthOption(RofGrowthOptionsRow row)
		{
			return new PlantBaseData()
			{
				Appearance = row.AppearanceBonus,
				Taste = row.TasteBonus,
				Quality = row.QualityBonus,
				Storage = row.StorageBonus,
				Nutrition = row.NutritionBonus
			};
		}

		/// <summary>
		/// Missing positions in the decoded list default to 0, so a short list zeroes the trailing
		/// attributes.
		/// </summary>
		public static PlantBaseData FromRofNewsEvent(RofNewsEventRow newsBaseData)
		{
			// Decoded entries are read by position in the order Appearance, Taste, Quality,
			// Storage, Nutrition, and any entries past the fifth are ignored.
			var decode = FJson.StringUtils.DecodeRangeNumList(newsBaseData.DimensionalWeight);
			return new PlantBaseData()
			{
				Appearance = decode.Count > 0 ? decode[0] : 0,
				Taste = decode.Count > 1 ? decode[1] : 0,
				Quality = decode.Count > 2 ? decode[2] : 0,
				Storage = decode.Count > 3 ? decode[3] : 0,
				Nutrition = decode.Count > 4 ? decode[4] : 0,
			};
		}

		#region Operator

		public static PlantBaseData operator +(PlantBaseData a, PlantBaseData b)
		{
			return new PlantBaseData()
			{
				Appearance = a.Appearance + b.Appearance,
				Taste = a.Taste + b.Taste,
				Quality = a.Quality + b.Quality,
				Storage = a.Storage + b.Storage,
				Nutrition = a.Nutrition + b.Nutrition,
			};
		}
		
		/// <summary>
		/// No clamping is applied, so any attribute can come out negative, e.g. Taste 2 minus Taste
		/// 5 gives -3.
		/// </summary>
		public static PlantBaseData operator -(PlantBaseData a, PlantBaseData b)
		{
			return new PlantBaseData()
			{
				Appearance = a.Appearance - b.Appearance,
				Taste = a.Taste - b.Taste,
				Quality = a.Quality - b.Quality,
				Storage = a.Storage - b.Storage,
				Nutrition = a.Nutrition - b.Nutrition,
			};
		}
		
		/// <summary>
		/// Scales every field by the same factor, e.g. Taste 4 times 0.5 gives 2.
		/// </summary>
		public static PlantBaseData operator *(PlantBaseData a, float b)
		{
			return new PlantBaseData()
			{
				Appearance = a.Appearance * b,
				Taste = a.Taste * b,
				Quality = a.Quality * b,
				Storage = a.Storage * b,
				Nutrition = a.Nutrition * b,
			};
		}
		
		/// <summary>
		/// Element-wise product, used for weighting; combine with Sum() for a weighted total.
		/// </summary>
		public static PlantBaseData operator *(PlantBaseData a, PlantBaseData b)
		{
			return new PlantBaseData()
			{
				Appearance = a.Appearance * b.Appearance,
				Taste = a.Taste * b.Taste,
				Quality = a.Quality * b.Quality,
				Storage = a.Storage * b.Storage,
				Nutrition = a.Nutrition * b.Nutrition,
			};
		}
		
		/// <summary>
		/// Unlike the decoded news weights, missing list entries here multiply by 1 and leave the
		/// attribute unchanged.
		/// </summary>
		public static PlantBaseData operator *(PlantBaseData a, List<int> b)
		{
			// The null check keeps Count from being read on null. For an empty list every ternary
			// would pick 1, so the result would equal a anyway; this branch only adds the warning.
			if (b == null || b.Count == 0)
			{
				Debug.LogWarning("[PlantBaseData * List<int>] 传入的列表为null或空，未执行乘法操作。");
				return a; // 返回原始对象
			}
			
			return new PlantBaseData()
			{
				Appearance = a.Appearance * (b.Count > 0? b[0] : 1),
				Taste = a.Taste * (b.Count > 1? b[1] : 1),
				Quality = a.Quality * (b.Count > 2? b[2] : 1),
				Storage = a.Storage * (b.Count > 3? b[3] : 1),
				Nutrition = a.Nutrition * (b.Count > 4? b[4] : 1),
			};
		}

		#endregion

		/// <summary>
		/// Plain unweighted total, e.g. attributes 1, 2, 3, 4, 5 give 15.
		/// </summary>
		public float Sum()
		{
			return Appearance + Taste + Quality + Storage + Nutrition;
		}

		public override string ToString()
		{
			return $"[外观:{Appearance},美味:{Taste},质量:{Quality},存储:{Storage},营养:{Nutrition}]";
		}
	}
}
