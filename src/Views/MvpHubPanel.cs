/*
 * Hub panel that shows the gold count and three upgrade buttons, GREEN, BLUE and RED. Each name is
 * both the key into the saved MvpStrategyLevels dictionary and the name passed to
 * PlantStrategySystem to fetch the strategy config. A click checks the config, the maximum level
 * and the gold, then spends gold by sending AddGoldUI with a negative amount, raises the level,
 * saves and sends RefreshHubPanel. That event reaches OnEvent_Update in this class, which animates
 * the gold number and rebuilds the button labels with the same level and cost calculation used for
 * the purchase.
 */
using System;
using Framework.UI;
using Framework.Timer;
using Framework.Utils;
using Framework.Utils.Extend;
using Framework.Utils.SingletonTemplate;
using Framework.Utils.UITools;
using IcecreamView;
using MintAnimation.Runtime.Components;
using MintAnimation.Runtime.Components.MintAnimation;
using MVP;
using MVP.Data;
using Runtime.ADAggregator;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Views {
public class MvpHubPanel : IC_AbstractModule {
    [SerializeField] private TextNumber _currencyNumber;
    [SerializeField] private MintAnimScale _currencyAnim;
    [SerializeField] private FButton _greenBtn;
    [SerializeField] private FButton _blueBtn;
    [SerializeField] private FButton _redBtn;
    [SerializeField] private Button _addGoldBtn;
    public override void OnOpenView(IC_ViewData parameters) {
        UpdateStrategyButtons();
    }

    public override void OnCloseView() { }

    public override void OnInitView() {
        // The counter places the number inside a fixed label, so every value change rewrites the
        // whole text.
        _currencyNumber.TextAfterHandler = number => $"当前金币：{number}";
        _addGoldBtn.onClick.AddListener(OnClick_AddGoldBtn);

        _greenBtn.onClick.AddListener((() => OnClick_UpgradeStrategy("GREEN")));
        _blueBtn.onClick.AddListener((() => OnClick_UpgradeStrategy("BLUE")));
        _redBtn.onClick.AddListener((() => OnClick_UpgradeStrategy("RED")));

        UpdateStrategyButtons();
    }

    private void OnClick_AddGoldBtn() {
        // The top-up is only offered below 1000 gold; it adds 1000 through the same AddGoldUI
        // event that upgrades use with negative amounts.
        if(Account.Instance.AccountGameData.GoldCurrency < 1000) {
            EventManager.Instance.SendEvent(UIEventId.AddGoldUI, 1000);
        } else {
            UIManager.Instance.OpenPropTip("你目前还有钱，无法使用花呗");
        }
    }

    /**
     * 升级策略
     */
    private void OnClick_UpgradeStrategy(string strategyName) {
        // 获取当前策略等级
        int currentLevel = 0;
        // TryGetValue leaves currentLevel at 0 when the strategy has no saved entry, so a strategy
        // that was never bought counts as level 0 and costs the base price.
        Account.Instance.AccountGameData.MvpStrategyLevels.TryGetValue(strategyName, out currentLevel);
        
        // 获取策略配置
        var strategyConfig = MgrBase<PlantStrategySystem>.Instance.GetStrategyConfig(strategyName);
        if(strategyConfig == null) {
            UIManager.Instance.OpenPropTip($"找不到策略配置: {strategyName}");
            return;
        }

        if(currentLevel >= strategyConfig.maxLevel) {
            UIManager.Instance.OpenPropTip($"已达到最高等级: {strategyConfig.maxLevel}");
            return;
        }

        // 计算升级费用
        int upgradeCost = CalculateUpgradeCost(strategyConfig, currentLevel);
        
        if(Account.Instance.AccountGameData.GoldCurrency < upgradeCost) {
            UIManager.Instance.OpenPropTip($"金币不足，需要{upgradeCost}金币");
            return;
        }
        
        // 扣除金币
        EventManager.Instance.SendEvent(UIEventId.AddGoldUI, -upgradeCost);
        
        // 升级策略
        Account.Instance.AccountGameData.MvpStrategyLevels[strategyName] = currentLevel + 1;
        Account.Instance.Save();
        
        EventManager.Instance.SendEvent(UIEventId.RefreshHubPanel);
        
        // 刷新UI
        UpdateStrategyButtons();
        
        UIManager.Instance.OpenPropTip($"升级成功！{strategyName}策略等级提升至{currentLevel + 1}级");
    }
    
    private int CalculateUpgradeCost(StrategyConfig strategyConfig, int currentLevel) {
        // Cost grows geometrically with level: baseCost 100, costMultiplier 1.5 and currentLevel 2
        // give 100 * 1.5^2 = 225, and the float result is rounded to the nearest int.
        return Mathf.RoundToInt(strategyConfig.baseCost * Mathf.Pow(strategyConfig.costMultiplier, currentLevel));
    }
    
    private void UpdateStrategyButtons() {
        UpdateStrategyButton(_greenBtn, "GREEN");
        UpdateStrategyButton(_blueBtn, "BLUE");
        UpdateStrategyButton(_redBtn, "RED");
    }
    
    private void UpdateStrategyButton(FButton button, string strategyName) {
        var strategyConfig = MgrBase<PlantStrategySystem>.Instance.GetStrategyConfig(strategyName);
        if(strategyConfig == null) return;
        
        // 获取当前等级
        int currentLevel = 0;
        Account.Instance.AccountGameData.MvpStrategyLevels.TryGetValue(strategyName, out currentLevel);
        
        // 计算升级费用
        int upgradeCost = CalculateUpgradeCost(strategyConfig, currentLevel);
        
        // 更新按钮显示
        string costText = $"{strategyName}\n等级:{currentLevel}/{strategyConfig.maxLevel}\n费用:{upgradeCost}";
        // The label shows the price of the next level, including when currentLevel has reached
        // maxLevel and a click would be refused.
        button.Text = costText;
    }

    [BindUIEvent(UIEventId.RefreshHubPanel)]
    private void OnEvent_Update(EventArg arg) {
        long curCoin = Account.Instance.AccountGameData.GoldCurrency;
        if(!_currencyNumber.Number.Compare(curCoin)) {
            _currencyNumber.ToNumber(curCoin);
            // The scale pulse starts at 1.2 when the shown number is above the new amount and at
            // 0.8 otherwise, and StartAnim then plays it.
            _currencyAnim.MintPlayer.StartValue = Vector3.one * (_currencyNumber.Number > curCoin ? 1.2f : 0.8f);
            _currencyAnim.StartAnim();
        }
        
        // 更新策略按钮显示
        UpdateStrategyButtons();
    }
}
}
