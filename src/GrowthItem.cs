/*
 * Fills one scroll cell for a crop row: each data update shows the name, unlock cost and icon,
 * reads the player's unlock list and gold, and sizes a progress bar from the latest planting
 * history entry. Both button handlers act on the GrowthItemData bound by the last OnUpdateData.
 * Unlocking asks for confirmation in a tip dialog, then spends gold through events, records the
 * seed ID, reports an achievement and saves; selecting only broadcasts the data and the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Framework.Utils.UITools.CommonScroll;
using Framework.Utils.SingletonTemplate;
using Framework.Asset;
using IcecreamView;
using Framework.UI;
using Views;
using System.AchieveSystem;

public class GrowthItem : ScrollCellLogic
{
    public TextMeshProUGUI name;
    public TextMeshProUGUI times;
    public Image icon;
    public Image progress;
    public Button Info;
    public Button Select;
    public Button Unclock;
    public Image locked;
    public TextMeshProUGUI UnclockMoney;
    GrowthItemData _data;
    /// <summary>
    /// Computed in OnUpdateData from the gold held at that moment; OnUnlockClick uses this stored
    /// value to choose which dialog to open.
    /// </summary>
    bool canAffordUnlock;
    Sprite _iconSprite;
    public override void OnInit(IScrollContext context)
    {
        Select.onClick.AddListener(OnSelectSeedClick);
        Unclock.onClick.AddListener(OnUnlockClick);
    }

    public override void OnUpdateData(object data, int index)
    {
        _data = (GrowthItemData)data;
        name.text = _data.rofCropsTable.Name;
        UnclockMoney.text = _data.rofCropsTable.UnlockCost.ToString();
        Texture2D _tex = AssetManager.Instance.LoadAlwaysAsset<Texture2D>(_data.rofCropsTable.Icon);
        if (_tex != null)
        {
            // A new sprite is created on every update, with its pivot at the bottom-left corner;
            // the one made by the previous update is destroyed, the texture stays loaded.
            if (_iconSprite != null) Destroy(_iconSprite);
            icon.sprite = _iconSprite = Sprite.Create(_tex, new Rect(0, 0, _tex.width, _tex.height), Vector2.zero);
        }
        else
            Debug.LogError("[GrowthItem] 找不到图片: " + _data.rofCropsTable.Icon);

        // Only raises the flag: a seed absent from the list keeps whatever Isunlock the data
        // object already carries.
        if (Account.Instance.AccountGameData.UnlockSeedList.Contains(_data.rofCropsTable.ID))
            _data.Isunlock = true;
        locked.gameObject.SetActive(!_data.Isunlock);
        canAffordUnlock = Account.Instance.AccountGameData.GoldCurrency >= _data.rofCropsTable.UnlockCost;
        if (!_data.Isunlock)
        {
            times.text = "0";
            progress.rectTransform.sizeDelta = new Vector2(0, progress.rectTransform.sizeDelta.y);
        }
        else
        {
            if (Account.Instance.AccountGameData.PlantHistoryDataDict.TryGetValue(_data.rofCropsTable.ID.ToString(), out var historyData) && historyData.Count > 0)
            {
                // Only the last history entry is read, and its exploreCount is the number shown.
                var maxHistory = historyData[historyData.Count - 1];
                int CurPlantNum = maxHistory.exploreCount;
                times.text = CurPlantNum.ToString();

                float maxTimes = _data.rofCropsTable.AutoMoneyTimes;
                float figure = 0;
                if (maxTimes > 0)
                {
                    // Width grows linearly and stops at 584 once the count reaches AutoMoneyTimes:
                    // for AutoMoneyTimes 10 and a count of 3, 584 / 10 * 3 = 175.2. A non-positive
                    // AutoMoneyTimes leaves the width at 0.
                    figure = 584 / maxTimes * Mathf.Min(CurPlantNum, maxTimes);
                }
                progress.rectTransform.sizeDelta = new Vector2(figure, progress.rectTransform.sizeDelta.y);
            }
            else
            {
                times.text = "0";
                progress.rectTransform.sizeDelta = new Vector2(0, progress.rectTransform.sizeDelta.y);
            }
        }
    }

    private void OnUnlockClick()
    {
        if (canAffordUnlock)
        {
            // The callback runs only after the player confirms.
            UIManagerExtend.OpenTip(UIManager.Instance, "提示", $"是否需要{_data.rofCropsTable.UnlockCost}金币解锁该种子喵？",()=> {
                locked.gameObject.SetActive(false);
                // The cost is sent negated as a gold change, then UpdateGold is sent so the gold
                // display catches up.
                System.EventManager.Instance.SendEvent((int)EventEnumID.CostGoldPos, -_data.rofCropsTable.UnlockCost);
                UIManager.Instance.EventManager.SendEvent((int)EventEnumID.UpdateGold);
                _data.Isunlock = true;
                // The contains check keeps the seed ID from being listed twice.
                if (!Account.Instance.AccountGameData.UnlockSeedList.Contains(_data.rofCropsTable.ID))
                    Account.Instance.AccountGameData.UnlockSeedList.Add(_data.rofCropsTable.ID);
                // 更新成就
                AchievementMgr.Instance.Push(AchievementCode.UnlockPlantNumber, 1);
                // 保存数据
                Account.Instance.Save();
            });
        }
        else
        {
            UIManagerExtend.OpenTip(UIManager.Instance, "提示", $"金币不够解锁该种子喵", ()=> {
                return;
            });
        }
    }

    public override void OnRefresh(object data)
    {
        return;
    }

    private void OnSelectSeedClick()
    {
        // Listeners receive both the data and this cell.
        UIManager.Instance.EventManager.SendEvent((int)EventEnumID.SeedItemSelected, _data, this);
    }

}
