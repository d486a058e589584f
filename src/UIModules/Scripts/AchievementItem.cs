/*
 * Fills one row of the achievement scroll list. Each row gets an AchievementItemData, which pairs
 * a config row with the current count read from the achievement manager and works out completion
 * from it. OnUpdateData turns that data into the name, description, progress text and colours.
 * Colours depend on two flags: incomplete rows use NormalText, and complete rows use Hide or
 * Normal depending on whether the achievement is a hidden one.
 */
using Framework.Utils.UITools.CommonScroll;
using Framework.Utils.UITools.CommonScroll.ScrollView;
using Framework.Utils.SingletonTemplate;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace UIModules.Scripts
{
    /// <summary>
    /// 成就滚动条的item
    /// </summary>
    public class AchievementItem : ScrollCellLogic
    {
        /// <summary>
        /// Serialized reference that no shown method reads.
        /// </summary>
        [SerializeField] private RectTransform _rectTransform;
        
        public Text Name;   //目标名
        public Text Info;   //目标描述
        public Text State;  //完成进度
        public Text HideText;   //是否隐藏文本
        
        public Color NormalText;    //无颜色时文本颜色
        public Color Normal;    //出现了颜色时的颜色
        public Color Hide;  //出现了颜色时隐藏(没有颜色时都是 normalText)

        private AchievementItemData _data;
        
        public override void OnInit(IScrollContext context)
        {
        }

        public override void OnUpdateData(object data, int index)
        {
            _data = (AchievementItemData)data;
            Name.text = _data.RofAchievementRow.Key;

            // A completed row keeps its description and appends a grey, parenthesised line after a
            // carriage return.
            Info.text = _data.IsComplete ? _data.RofAchievementRow.InfoDesc + $"\r<color=grey>({_data.RofAchievementRow.InfoDesc})</color>" :  _data.RofAchievementRow.InfoDesc ;
            HideText.gameObject.SetActive(_data.IsHide);
            // Three cases: incomplete gives NormalText, complete and hidden gives Hide, complete
            // and visible gives Normal.
            Name.color =  _data.IsComplete ? (_data.IsHide ? Hide : Normal) : NormalText;
            // Component-wise product with a grey of alpha 1, so the description is a darker shade
            // of the name colour with the same alpha; for example, white (1,1,1,1) becomes
            // (0.49,0.49,0.49,1).
            Info.color = Name.color * new Color(0.49f, 0.49f, 0.49f);
            // Incomplete rows show count over target, for example 3/10.
            State.text = _data.IsComplete ? "完成" : $"{_data.CurCount}/{_data.RofAchievementRow.TargetValue}";
            State.color = _data.IsComplete ? (_data.IsHide ? Hide : Normal) : NormalText;
        }

        public override void OnRefresh(object data)
        {
        }
    }

    /// <summary>
    /// Per-row view model, built once per config row when the panel rebuilds its list.
    /// </summary>
    public class AchievementItemData
    {
        public RofAchievementRow RofAchievementRow;
        public bool IsComplete;
        public int CurCount;

        /// <summary>
        /// Only State 1 marks a hidden achievement; every other value counts as visible.
        /// </summary>
        public bool IsHide => RofAchievementRow.State == 1;

        //有颜色时才展示
        public bool IsShow => !IsHide || IsComplete;

        /// <summary>
        /// The count is read from the manager at construction and cast to int, so the object does
        /// not follow later progress until it is rebuilt.
        /// </summary>
        public AchievementItemData(RofAchievementRow rofAchievement)
        {
            RofAchievementRow = rofAchievement;
            CurCount = (int)MgrBase<System.AchieveSystem.AchievementMgr>.Instance.GetAchieveCount(rofAchievement.AchievementCode);
            // Reaching the target counts as done, so a count of 5 against a target of 5 is
            // complete and a count of 6 is too.
            IsComplete = CurCount >= RofAchievementRow.TargetValue;
        }
    }
}
