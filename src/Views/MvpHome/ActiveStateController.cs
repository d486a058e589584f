/*
 * Sets up three strategy buttons and a running cost counter from a crop's data. RefreshView
 * animates the counter to the crop's total cost. It then looks up the GREEN, RED and BLUE strategy
 * configs and the player's saved level for each. Each button label shows the name, level and a
 * cost of one third of the base cost. The old click listeners are replaced with ones that pass the
 * strategy key to OnClick.
 */
using System;
using Framework.Utils.UITools;
using MVP.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Views.MvpHome
{
    public class ActiveStateController : MonoBehaviour
    {
        public FButton btn_green;
        public FButton btn_red;
        public FButton btn_blue;
        public TextNumber txt_money;
        
        [Header("选择控制")]
        public ChooseController chooseController;
        
        [Header("事件回调")]
        public Action<string> OnClick;
        
        public void RefreshView(MvpCropData data)
        {
            // With null data the view keeps whatever it showed before.
            if (data == null) return;
            
            txt_money.TextAfterHandler = (string text)=>
            {
                return $"累计成本：{text}";
            };
            // Counts to the phase's total cost over 0.25 s. A missing PhaseContext or cost shows
            // 0.
            txt_money.ToNumber(data.PhaseContext?.TotalCost ?? 0, 0.25f);
            
            
            var green_data = Framework.Utils.SingletonTemplate.MgrBase<MVP.PlantStrategySystem>.Instance.GetStrategyConfig("GREEN");
            var red_data = Framework.Utils.SingletonTemplate.MgrBase<MVP.PlantStrategySystem>.Instance.GetStrategyConfig("RED");
            var blue_data = Framework.Utils.SingletonTemplate.MgrBase<MVP.PlantStrategySystem>.Instance.GetStrategyConfig("BLUE");

            // Rounded to the nearest int after dividing by three; for example, a base cost of 100
            // gives 33.33, shown as 33.
            var green_cost  = Mathf.RoundToInt(green_data.baseCost / 3f);
            var red_cost    = Mathf.RoundToInt(red_data.baseCost / 3f);
            var blue_cost   = Mathf.RoundToInt(blue_data.baseCost / 3f);
            
            // A strategy with no saved level keeps its out variable's default value, which then
            // appears in the label.
            Framework.Utils.SingletonTemplate.MgrBase<Account>.Instance.AccountGameData.MvpStrategyLevels.TryGetValue(green_data.StrategyName, out var _g_lv);
            Framework.Utils.SingletonTemplate.MgrBase<Account>.Instance.AccountGameData.MvpStrategyLevels.TryGetValue(red_data.StrategyName, out var _r_lv);
            Framework.Utils.SingletonTemplate.MgrBase<Account>.Instance.AccountGameData.MvpStrategyLevels.TryGetValue(blue_data.StrategyName, out var _b_lv);


            btn_green.Text = green_data.displayName + $"Lv.{_g_lv}" + "\n 花费：" + green_cost.ToString();
            btn_red.Text = red_data.displayName + $"Lv.{_r_lv}" + "\n 花费：" + red_cost.ToString();
            btn_blue.Text = blue_data.displayName + $"Lv.{_b_lv}" + "\n 花费：" + blue_cost.ToString();
            
            // Clearing first stops each refresh from adding one more handler per button, which
            // would fire OnClick several times per click.
            btn_green.onClick.RemoveAllListeners();
            btn_red.onClick.RemoveAllListeners();
            btn_blue.onClick.RemoveAllListeners();
            
            btn_green.onClick.AddListener(() =>
            {
                if (OnClick != null)
                {
                    OnClick("GREEN");
                }
            });
            btn_red.onClick.AddListener(() =>
            {
                if (OnClick != null)
                {
                    OnClick("RED");
                }
            });
            btn_blue.onClick.AddListener(() =>
            {
                if (OnClick != null)
                {
                    OnClick("BLUE");
                }
            });
        }
    }
}
