/*
 * Holds UI view names as string constants, each equal to its field name. Callers pass these names
 * to the UI controller to open or close a view. A value must match the name under which that view
 * is registered.
 */
namespace Views
{
    public class UIPanel
    {
        /// <summary>
        /// SettlementPanel passes "HomePanel" and "SettlementPanel" as literals rather than through
        /// these constants, so changing a value here would not reach it.
        /// </summary>
        public const string CommonTipPanel = "CommonTipPanel";
        public const string LoadingPanel = "LoadingPanel";
        public const string SettingPanel = "SettingPanel";
        public const string GuidePanel = "GuidePanel";
        public const string ScreenEffectPanel = "ScreenEffectPanel";
        public const string PropTipPanel = "PropTipPanel";
        public const string MaskPanel = "MaskPanel";
        public const string OfflineAwardPanel = "OfflineAwardPanel";
        public const string OfflineTipPanel = "OfflineTipPanel"; 
        public const string HomePanel = "HomePanel"; 
        public const string SeedPanel = "SeedPanel";
        public const string CultivatePanel = "CultivatePanel";
        public const string SettlementPanel = "SettlementPanel";
        public const string NewsPanel = "NewsPanel";
        public const string ArchivePanel = "ArchivePanel";
        public const string CultivateLoadingPanel = "CultivateLoadingPanel";
        public const string AssessmentLoadingPanel = "AssessmentLoadingPanel";
        public const string EvaluationPendingPanel = "EvaluationPendingPanel";
        public const string EvaluationResultPanel = "EvaluationResultPanel";
        public const string CGLoadingPanel = "CGLoadingPanel"; 
        // 成就页面
        public const string AchievementPanel = "AchievementPanel";
        public const string AchievementTip = "AchievementTip";
        /// <summary>
        /// Names of the MVP seed-select, home and hub views.
        /// </summary>
        public const string MvpSeedSelectPanel = "MvpSeedSelectPanel";
        public const string MvpHomePanel = "MvpHomePanel";
        public const string MvpHubPanel = "MvpHubPanel";
    }
    
   
}
