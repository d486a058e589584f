/*
 * Holds the game's configuration tables in one manager instance, with one typed row table per
 * property. OnCreateMgr passes this type and the singleton instance to RofUtils.SetRofValue, and
 * the setters are private, so no other shown code assigns the tables.
 */
using Framework;
using Framework.common;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Game;
using UnityEngine;


/// <summary>
/// Each property is filled from the table named in its ROFPath attribute when the manager is
/// created.
/// </summary>
public class RofManagerConfig : MgrBase<RofManagerConfig>
{

	[ROFPath("RofAchievement")] public RofTable<RofAchievementRow>RofAchievementTable { get; private set; }
	[ROFPath("RofCrops")] public RofTable<RofCropsRow>RofCropsTable { get; private set; }
	[ROFPath("RofGrowthOptions")] public RofTable<RofGrowthOptionsRow>RofGrowthOptionsTable { get; private set; }
	[ROFPath("RofGrowthStages")] public RofTable<RofGrowthStagesRow>RofGrowthStagesTable { get; private set; }
	[ROFPath("RofJudgeText")] public RofTable<RofJudgeTextRow>RofJudgeTextTable { get; private set; }
	[ROFPath("RofNewsEvent")] public RofTable<RofNewsEventRow>RofNewsEventTable { get; private set; }
	/// <summary>
	/// From here on, the property names drop the Rof prefix that the names above keep, while the
	/// attribute paths still carry it.
	/// </summary>
	[ROFPath("RofRewardConfig")] public RofTable<RofRewardConfigRow>RewardConfigTable { get; private set; }
	[ROFPath("RofSignIn_Day")] public RofTable<RofSignIn_DayRow>SignInDayTable { get; private set; }
	[ROFPath("RofSignIn_SpecialDateReward")] public RofTable<RofSignIn_SpecialDateRewardRow>SignInSpecialDateRewardTable { get; private set; }
	[ROFPath("RofSignIn_SpecialLogicReward")] public RofTable<RofSignIn_SpecialLogicRewardRow>SignInSpecialLogicRewardTable { get; private set; }

	protected sealed override void OnCreateMgr()
	{
		// Property names and types must match what SetRofValue reads by reflection.
		RofUtils.SetRofValue(GetType(), RofManagerConfig.Instance);
	}

	/// <summary>
	/// This hook adds nothing of its own and returns whatever the MgrBase check decides.
	/// </summary>
	protected override bool InstanceHook()
	{
		return base.InstanceHook();
	}
}
