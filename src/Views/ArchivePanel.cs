/*
 * Panel that lists every crop table row in a scroll view and shows the player's gold and the
 * plant-history statistics for the selected crop. It also lets the player pay a crop's base cost
 * to plant it. A selection arrives as a UI event, which moves the highlight and refreshes the
 * stats. The submit button checks gold, sends the spend and refresh events, updates the
 * cultivation data and saves. The close button plays the panel animation and closes the panel
 * after a short delay.
 */
using Cysharp.Threading.Tasks;
using Framework.Save;
using Framework.UI;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Framework.Utils.UITools;
using Framework.Utils.UITools.CommonScroll;
using Framework.Utils.UITools.CommonScroll.ScrollView;
using Game;
using IcecreamView;
using MintAnimation.Runtime.Components.MintAnimation;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Views
{
public class ArchivePanel : IC_AbstractModule
{
    [SerializeField] private Button SubBtn;
    [SerializeField] private Button CloseBtn;
    [SerializeField] private CommonScrollView ScrollView;
    [SerializeField] private TextNumber Money;
    [SerializeField] private TextMeshProUGUI Info;
    [SerializeField] private TextMeshProUGUI LostInfo;
    [SerializeField] private TextMeshProUGUI Agv;
    [SerializeField] private TextMeshProUGUI Cost;
    [SerializeField] private TextMeshProUGUI Level;
    [SerializeField] private TMP_Text RecordTimes;

    [SerializeField] private RectTransform ChoiceImage;
    [SerializeField] private MintAnimBase Anim;
    List<GrowthItemData> growthItemDatas;
    /// <summary>
    /// Set to the first row in LoadData and cleared in OnCloseView, so after the panel is reopened,
    /// submit does nothing until a crop is selected again.
    /// </summary>
    GrowthItemData _selectedGrowthItem;

    public override void OnInitView()
    {
        SubBtn.onClick.AddListener(OnSubBtnClick);
        CloseBtn.onClick.AddListener(OnCloseBtnClick);
        
        //订阅事件
        EventManager.Instance.BindEvent((int)EventEnumID.UpdateGold, OnUpdateData);

        //初始化数据
        LoadData();
        OnUpdateData();
    }
    
    [BindUIEvent((int)EventEnumID.SeedItemSelected)]
    private void OnSelectBtnClick(EventArg arg)
    {
        GrowthItemData growthItemData = arg.GetValue<GrowthItemData>(0);
        GrowthItem selectedItem = arg.GetValue<GrowthItem>(1);
        ChoiceImage.gameObject.SetActive(true);
        // SetParent keeps the world position, so anchoredPosition is reset afterwards to place the
        // highlight on the selected item's anchor.
        ChoiceImage.SetParent(selectedItem.transform);
        ChoiceImage.anchoredPosition = Vector2.zero;

        _selectedGrowthItem = growthItemData;
        RefreshText();
    }
    
    void OpenItemInfoPanel(GrowthItemData itemData)
    {
    }

    private async void OnCloseBtnClick()
    {
        // Exceptions are caught and logged here because this method is async void and nothing
        // awaits it.
        try
        {
            print("点击了关闭按钮");
            Anim.MintAnimation().TweenOptions.IsFlip = true;
            Anim.StartAnim();
            // OnOpenView shows the hidden buttons again. The delay follows the time scale and lets
            // the animation play before CloseView runs.
            CloseBtn.gameObject.SetActive(false);
            SubBtn.gameObject.SetActive(false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.35f),false);
            UIManager.Instance.CloseView("ArchivePanel");
        }
        catch (Exception e)
        {
            Debug.LogError("出现异常"+ e);
            return;
        }
        
    }

    private void OnSubBtnClick()
    {
        if (_selectedGrowthItem == null)
            return;
        // 判断当前金钱是否足够 如果足够 则直接扣除金钱 然后开始种植
        // 如果不够就弹出提示金钱不足界面
        if (Account.Instance.AccountGameData.GoldCurrency < _selectedGrowthItem.rofCropsTable.BaseCost)
        {
            UIManagerExtend.OpenTip(UIManager.Instance, "金钱不足喵~",null);
            return;
        }
        // The check above is strict, so gold equal to the cost is enough: 100 gold buys a crop
        // that costs 100. The cost is sent as a negative amount.
        EventManager.Instance.SendEvent((int)EventEnumID.CostGoldPos,-_selectedGrowthItem.rofCropsTable.BaseCost);
        EventManager.Instance.SendEvent((int)EventEnumID.UpdateGold);
        // The ID is read before CloseView because OnCloseView clears _selectedGrowthItem.
        int id = _selectedGrowthItem.rofCropsTable.ID;
        UIManager.Instance.CloseView("ArchivePanel");
        // Cultivation data is updated and regenerated before Save writes AccountGameData.
        Account.Instance.AccountGameData.UpdateUserGrowthData(id);
        Account.Instance.AccountGameData.CultivateData.GeneratePlantByMaturity();
        Account.Instance.AccountGameData.CultivateData.PlantSkinDataProcess();
        Account.Instance.Save(SaveData.AccountGameData);
    }

    public override void OnOpenView(IC_ViewData parameters)
    {
        CloseBtn.gameObject.SetActive(true);
        SubBtn.gameObject.SetActive(true);
        OnUpdateData();
    }

    private void OnUpdateData(EventArg eventArg)
    {
        Money.ToNumber(Account.Instance.AccountGameData.GoldCurrency, 0.25f);
    }
    
    /// <summary>
    /// 刷新数据
    /// </summary>
    private void OnUpdateData()
    {
        Money.ToNumber(Account.Instance.AccountGameData.GoldCurrency, 0.25f);
        
        Dictionary<string, List<PlantHistoryData> > plantHistory =
            Account.Instance.AccountGameData.PlantHistoryDataDict;
        int count = 0;
        foreach (var plant in plantHistory)
        {
            count += plant.Value.Count;
        }
        // This shows the total number of history entries plus one; for example, 2 and 3 entries
        // across two crops show 6.
        RecordTimes.text = (count+1).ToString();
    }

    public override void OnCloseView()
    {
        _selectedGrowthItem = null;
    }

    #region 数据处理函数

    /// <summary>
    /// Builds one GrowthItemData per crop row, in row order, and hands the scroll view a
    /// List&lt;object&gt; copy because UpdateData takes objects.
    /// </summary>
    private void LoadData()
    {
        ScrollView.Init();
        var rofCropsRows = RofManagerConfig.Instance.RofCropsTable.GetAllRow();
        growthItemDatas = new List<GrowthItemData>();
        for (int index = 0; index < rofCropsRows.Count; index++)
        {
            GrowthItemData itemData = new GrowthItemData(rofCropsRows[index]);
            growthItemDatas.Add(itemData);
        }

        List<GrowthItemData> rofLandData = new List<GrowthItemData>();
        for (int index = 0; index < growthItemDatas.Count; index++)
        {
            rofLandData.Add(growthItemDatas[index]);
        }
        ScrollView.UpdateData(new List<object>(rofLandData));
        _selectedGrowthItem = rofLandData[0];
    }

    /// <summary>
    /// Plant history is keyed by the crop ID as a string; a crop with no key shows LostInfo instead
    /// of the stats.
    /// </summary>
    private void RefreshText()
    {
        int id = _selectedGrowthItem.rofCropsTable.ID;

        Dictionary<string, List<PlantHistoryData> > dict = Account.Instance.AccountGameData.PlantHistoryDataDict;
        if (!dict.ContainsKey(id.ToString()))
        {
            LostInfo.gameObject.SetActive(true);
            Info.gameObject.SetActive(false);
            return;
        }
        
        LostInfo.gameObject.SetActive(false);
        Info.gameObject.SetActive(true);
        
        List<PlantHistoryData> data = dict[id.ToString()];
        int allMoney = 0;
        foreach (var temp in data)
        {
            // When several entries carry the same flag, the last one in the list sets the text.
            // When no entry carries it, Level or Cost keeps the value from the previous crop.
            if (temp.isMaxQuality)
            {
                Level.text = temp.qualityLevel.ToString();
            }

            if (temp.isMinLostMoney)
            {
                Cost.text = temp.lostMoney.ToString();
                print(temp.lostMoney);
            }
            
            allMoney += temp.getMoney;
        }

        // Integer division truncates the average: earnings of 10 and 15 show 12.
        Agv.text = (allMoney / data.Count).ToString();
        
    }
    #endregion
}
}
