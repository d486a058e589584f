/*
 * Runs the home screen panel. OnInitView wires the buttons, hands PlantRoot to RenderSystem, binds
 * the news and money refresh events, and renders the plant when cultivation data exists.
 * OnOpenView sends a gold grant when the balance is 0 and creates news when none exists;
 * OnCloseView unbinds the two events. The unread-news marker is updated by the event and again on
 * focus. The seed and archive buttons route to different panels depending on whether cultivation
 * data exists and whether it has reached its final stage.
 */
using Views;
using Framework.UI;
using FJson;
using IcecreamView;
using Framework.Utils.UITools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HomePanel : IC_AbstractModule
{
    #region ui组件
    public Button NewsBtn;
    public Button SettingBtn;
    public Button SeedBtn;
    public Button ArchiveBtn;
    public Image IsReadNew;
    public Button AddmMoney;
    public TextNumber TotalMoney;
    public Transform PlantRoot;

    public SceneIntroAnimator sceneAim;
    #endregion

    #region 私有成员变量
    private Image NesImage;
    #endregion
    public override void OnInitView()
    {
        // 当货币被使用时刷新uI show
        print("初始化主页");
        RefreshMoney();
        SeedBtn.onClick.AddListener(OnSeedBtnClick);
        NewsBtn.onClick.AddListener(OnNewsBtnClick);
        SettingBtn.onClick.AddListener(OnSettingBtnClick);
        ArchiveBtn.onClick.AddListener(OnArchiveBtnClick);
        AddmMoney.onClick.AddListener(OnAddMoneyClick);
        // Assigned before Render runs at the end of this method.
        RenderSystem.Instance.plantRoot = PlantRoot;

        // The methods are overloaded by name; the EventArg overloads match these bindings, and the
        // parameterless RefreshMoney is for direct calls.
        UIManager.Instance.EventManager.BindEvent((int)GameEvent.UIEvent.FVisitItemEvent.RefreshNews, RefreshNews);
        UIManager.Instance.EventManager.BindEvent((int)GameEvent.UIEvent.FVisitItemEvent.RefreshMoney, RefreshMoney);

        Render();
    }

    void Render()
    {
        // Plant rendering is skipped entirely when there is no cultivation data.
        if (Account.Instance.AccountGameData.CultivateData != null)
        {
            RenderSystem.Instance.Init();
            RenderSystem.Instance.Render();
        }
    }

    public override void OnOpenView(IC_ViewData parameters)
    {
        // With a balance of 0, an AddMoneyEvent carrying 1000 is sent; RefreshMoney below then
        // reads the balance from Account again.
        if (Account.Instance.AccountGameData.GoldCurrency == 0)
        {
            System.EventManager.Instance.SendEvent((int)GameEvent.UIEvent.EUIEventID.AddMoneyEvent, 1000);
        }

        //判断是否有新闻
        if (Account.Instance.AccountGameData.PlayerNewsData.Length == 0)
        {
            // Creates news with argument 1 only when the player's news list is empty.
            NewsEventSystem.NewsEventSystem.Instance.CreateNews(1);
        }
        RefreshMoney();

    }

    public void OnClick_ToCG()
    {
        UIManager.Instance.OpenView("CGLoadingPanel");
    }

    private void OnAddMoneyClick()
    {
        // Sends 500 through the same event used by OnOpenView, then re-reads the balance.
        System.EventManager.Instance.SendEvent((int)GameEvent.UIEvent.EUIEventID.AddMoneyEvent, 500);
        RefreshMoney();
    }

    private void RefreshMoney()
    {
        // Both RefreshMoney overloads pass the same arguments, so direct calls and event-driven
        // refreshes display alike.
        TotalMoney.ToNumber(Account.Instance.AccountGameData.GoldCurrency, 0.25f, null);
    }
    public override void OnCloseView()
    {
        // Removes the same two handlers bound in OnInitView.
        UIManager.Instance.EventManager.UnBindEvent((int)GameEvent.UIEvent.FVisitItemEvent.RefreshNews, RefreshNews);
        UIManager.Instance.EventManager.UnBindEvent((int)GameEvent.UIEvent.FVisitItemEvent.RefreshMoney, RefreshMoney);

    }

    private void RefreshNews(EventArg eventArg)
    {
        // The marker is shown when HasUnreadNews is true.
        if (Account.Instance.AccountGameData.PlayerNewsData.HasUnreadNews)
        {
            IsReadNew.gameObject.SetActive(true);
        }
        else
        {
            IsReadNew.gameObject.SetActive(false);
        }
    }

    private void RefreshMoney(EventArg eventArg)
    {
        TotalMoney.ToNumber(Account.Instance.AccountGameData.GoldCurrency, 0.25f, null);
    }

    public override void OnFocusActive()
    {
        // Repeats the RefreshNews check, so the marker also updates when the panel regains focus,
        // not only on the event.
        if (Account.Instance.AccountGameData.PlayerNewsData.HasUnreadNews)
        {
            IsReadNew.gameObject.SetActive(true);
        }
        else
        {
            IsReadNew.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 点击新闻按钮
    /// </summary>
    private void OnNewsBtnClick()
    {
        UIManager.Instance.OpenView("NewsPanel");
    }


    private void OnSeedBtnClick()
    {
        // With cultivation data, a prompt leads to assessment when HasFinalStage is true,
        // otherwise to the cultivation panel; with none the archive panel opens directly.
        if (Account.Instance.AccountGameData.CultivateData != null)
        {
            if (Account.Instance.AccountGameData.CultivateData.HasFinalStage())
            {
                UIManagerExtend.OpenTip(UIManager.Instance, "提示", "当前植物已经培养完成，是否送往科研中心评定？！", () =>
                {
                    UIManager.Instance.OpenView("AssessmentLoadingPanel");
                });
            }
            else
            {
                UIManagerExtend.OpenTip(UIManager.Instance, "提示", "当前有正在植物培养，是否前往控制台喵", () =>
                {
                    UIManager.Instance.OpenView("CultivatePanel");
                });
            }
        }
        else
        {
            UIManager.Instance.OpenView("ArchivePanel");
        }
    }

    private void OnSettingBtnClick()
    {
        UIManager.Instance.OpenView("SettingPanel");
    }


    private void OnArchiveBtnClick()
    {
        if (Account.Instance.AccountGameData.CultivateData != null)
        {
            if (Account.Instance.AccountGameData.CultivateData.HasFinalStage())
            {
                UIManagerExtend.OpenTip(UIManager.Instance, "提示", "当前植物已经培养完成，是否送往科研中心评定？！", () =>
                {
                    // Before opening assessment, plantBaseData is multiplied by the values
                    // StringUtils.DecodeRangeNumList returns for the current crop's ExtOffset.
                    Account.Instance.AccountGameData.CultivateData.plantBaseData *= StringUtils.DecodeRangeNumList(RofManagerConfig.Instance.RofCropsTable.GetDataByID(Account.Instance.AccountGameData.CultivateData.CurrCropId).ExtOffset);
                    UIManager.Instance.OpenView("AssessmentLoadingPanel");
                });
            }
            else
            {
                UIManager.Instance.OpenView("CultivatePanel");
            }
        }
        else if (Account.Instance.AccountGameData.CultivateData == null)
        {
            UIManagerExtend.OpenTip(UIManager.Instance, "提示", "当前没有植物培养，是否前往种子库喵", () =>
            {
                UIManager.Instance.OpenView("ArchivePanel");
            });
        }

    }
}
