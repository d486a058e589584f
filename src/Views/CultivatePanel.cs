/*
 * Shows the plant being cultivated, with its stats, a health line and its stage, and builds one
 * banner per growth-option category from the saved option log. Changing an option recomputes the
 * total cost. Submitting checks that every category has a choice and that there is enough gold. It
 * then adds the cost, sends a gold-change event and closes the panel, and unless the plant is at
 * its final stage it opens the cultivation transition. Closing writes the current choices back to
 * the saved log.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Framework.UI;
using Framework.Utils.SingletonTemplate;
using Framework.Utils.UITools;
using IcecreamView;
using MintAnimation.Runtime.Components.MintAnimation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Game;
using UnityEngine.Serialization;
using Views.Cultivate;
using Game.Component;
using Game.Data;
using Random = UnityEngine.Random;


namespace Views
{
    public class CultivatePanel : IC_AbstractModule
    {
        [SerializeField] private Button NextBtn;
        [SerializeField] private Button CloseBtn;
        [SerializeField] private MintAnimBase MintAnim;
        [SerializeField] private Button BackBtn;
        [SerializeField] private GameObject Mask;
        /// <summary>
        /// Template banner that stays inactive. It is switched on only while cloning, so the clones
        /// start active, and is then hidden again.
        /// </summary>
        [SerializeField] private ActiveBanner DefaultBannerPrefab;
        /// <summary>
        /// Rebuilt on each opening by UpdateData and keyed by option category; it drives the
        /// banners, the cost total and the submit check.
        /// </summary>
        private Dictionary<GrowthOptionConfig.EType, GrowthOptionConfig.GrowthOptionMenuData> _growthOptionMenus;
        private List<ActiveBanner> _activeBanners;

        [SerializeField] private TextNumber Cost;

        [SerializeField]private TextMeshProUGUI stage;
        
        [SerializeField]private TextMeshProUGUI Info;
        [SerializeField]private TextMeshProUGUI SeedInfo;
        
        [SerializeField] TextMeshProUGUI Appearance;
        [SerializeField] TextMeshProUGUI Texture;
        [SerializeField] TextMeshProUGUI Storage;
        [SerializeField] TextMeshProUGUI Volume;
        [SerializeField] TextMeshProUGUI Nutrition;
        [SerializeField] private ObjectShake Shake;
        [SerializeField] private TextMeshProUGUI Name;
        
        
        /// <summary>
        /// Sum of the chosen option costs, recomputed from scratch on each change.
        /// </summary>
        private int totalCost = 0;

        public override void OnInitView()
        {
            _growthOptionMenus = new Dictionary<GrowthOptionConfig.EType, GrowthOptionConfig.GrowthOptionMenuData>();
            _activeBanners = new List<ActiveBanner>();
            NextBtn.onClick.AddListener(OnSubBtnClick);
            CloseBtn.onClick.AddListener(OnCloseClick);
            BackBtn.onClick.AddListener(OnBackClick);
        }

        /// <summary>
        /// Opens HomePanel first, then shows Mask while the flipped animation plays, and closes
        /// this panel in its completion callback.
        /// </summary>
        private void OnBackClick()
        {
            UIManager.Instance.OpenView("HomePanel");
            Mask.SetActive(true);
            MintAnim.MintAnimation().TweenOptions.IsFlip = true;
            MintAnim.StartAnim(()=>
            {
                ViewConnector.CloseView();
            });
        }

        public override void OnOpenView(IC_ViewData parameters)
        {
            // Without cultivation data there is nothing to display, so the panel closes
            // immediately.
            if (Account.Instance.AccountGameData.CultivateData == null)
            {
                Debug.LogError("[CultivatePanel] 打开失败，因为没有正在培养的植物数据。");
                ViewConnector.CloseView();
                return;
            }
            Mask.SetActive(false);
            // Destroys the banners from the previous opening, unsubscribing each first so it no
            // longer calls HandleOptionChanged.
            for (int i = _activeBanners.Count - 1; i >= 0; i--)
            {
                ActiveBanner banner = _activeBanners[i];
                if (banner != null)
                {
                    banner.OnOptionChanged -= HandleOptionChanged;
                    Destroy(banner.gameObject);
                }
            }
            _activeBanners.Clear();
            UpdateData();
            DefaultBannerPrefab.gameObject.SetActive(true);
            foreach (var growthOptionMenu in _growthOptionMenus.Values)
            {
                ActiveBanner banner= Instantiate(DefaultBannerPrefab,DefaultBannerPrefab.transform.parent);
                banner.OnOptionChanged += HandleOptionChanged;
                banner.Init(growthOptionMenu);
                _activeBanners.Add(banner);
            }
            DefaultBannerPrefab.gameObject.SetActive(false);


            // At the final stage the button reads as submit, and OnSubBtnClick then does not open
            // the transition view.
            if (Account.Instance.AccountGameData.CultivateData.HasFinalStage())
            {
                Info.text = "提交";
            }
              
            UpdateTotalCost(); 
        }
        
        private void HandleOptionChanged(GrowthOptionConfig.EType arg1, RofGrowthOptionsRow arg2)
        {
            UpdateTotalCost();
        }

        private void UpdateTotalCost()
        {
            totalCost = 0;
            foreach (var growthOptionMenu in _growthOptionMenus.Values)
            {
                // A category with no choice (CurIndex -1) adds nothing. For example, choices
                // costing 30 and 50 plus one unchosen category give 80.
                if(growthOptionMenu.CurIndex>=0)
                {
                    totalCost += growthOptionMenu.GrowthOption[growthOptionMenu.CurIndex].Cost;
                }
            }
            Cost.Number = totalCost;
        }
        
        public override void OnCloseView()
        {
             // Same guard as on opening: with no data there are no choices to save.
             if (Account.Instance.AccountGameData.CultivateData == null)
            {
                 return;
            }
                 // 遍历当前成功配置的GrowthOptionMenu并保存到AccountData
                Account.Instance.AccountGameData.CultivateData.UpdateGrowthOptionLog(_growthOptionMenus);
        }

        private void OnSubBtnClick()
        {
            // Any category still without a choice makes the panel shake, and nothing is submitted.
            if(!HasSubCondition())
            {
                Shake.RefreshStartPos();
                Shake.ShakeFor(0.2f,1f);
                return;
            }
            
           
            // Runs once every category has a choice, before the gold check.
            NewsEventSystem.NewsEventSystem.Instance.CreateNews(1);
            if (Account.Instance.AccountGameData.GoldCurrency < totalCost)
            {
                UIManagerExtend.OpenTip(UIManager.Instance,"提示", "当前金币不足喵~", () =>
                {
                    UIManager.Instance.CloseView(nameof(CommonTipPanel));
                });
                return;
            }

            // Gold is not subtracted in this method. It sends GoldCurrencyChange with the negated
            // total, for example -80.
            Account.Instance.AccountGameData.CultivateData.TotalCost += totalCost;
            SingletonBase<IC_UIEventManager, EventManager>.Instance.SendEvent((int)EUIEvent.GoldCurrencyChange, -totalCost);
            
            UIManager.Instance.EventManager.SendEvent((int)EUIEvent.CloseCultivateManager);
            ViewConnector.CloseView();
            
            // Checks the stage as it stands before the transition panel advances it.
            if (!Account.Instance.AccountGameData.CultivateData.HasFinalStage())
            {
                //等到转场动画结束时，显示最新的阶段
                ViewConnector.OpenView(nameof(CultivateLoadingPanel));
            }
        }
        
        private void OnCloseClick()
        {
            UIManager.Instance.CloseView(nameof(CultivatePanel));
        }


        private void UpdateData()
        {
            var data =Account.Instance.AccountGameData.CultivateData;
            
            UpdateBaseStats(data.plantBaseData);
            UpdateSeedInfo(data);
            UpdatePlantName();
            // Both collections are rebuilt from the log's keys. Each menu is created from config
            // with index -1 and then takes the choice saved in the log.
            data.GrowthOptionMenuDatas.Clear();
            _growthOptionMenus = new Dictionary<GrowthOptionConfig.EType, GrowthOptionConfig.GrowthOptionMenuData>();
            foreach (var log in data.GrowthOptionLog.Keys)
            {
                var growthOptionMenu = SingleScriptableObject<GrowthOptionConfig>.Instance.CreateGrowthOptionData(data.CurrCropId,data.CurrentStageIndex
                    ,log, -1);
                growthOptionMenu.CurIndex = data.GrowthOptionLog[log];
                data.GrowthOptionMenuDatas.Add(log, growthOptionMenu);
                _growthOptionMenus.Add(log, growthOptionMenu);
            }
            // Saves at once, so the rebuilt menu data persists.
            Account.Instance.Save();
        }

        private bool HasSubCondition()
        {
            foreach (var growthOptionMenu in _growthOptionMenus.Values)
            {
                if (growthOptionMenu.CurIndex<0)
                    return false;
            }

            return true;
        }
        
        public void UpdateBaseStats(PlantBaseData plantBaseData)
        {
            Appearance.text=plantBaseData.Appearance.ToString();
            Texture.text = plantBaseData.Taste.ToString();
            Storage.text = plantBaseData.Storage.ToString();
            Volume.text = plantBaseData.Quality.ToString();
            Nutrition.text = plantBaseData.Nutrition.ToString();
        }

        public void UpdatePlantName()
        {
            var cropRow=  MgrBase<RofManagerConfig>.Instance.RofCropsTable.GetDataByID(Account.Instance.AccountGameData.CultivateData.CurrCropId);
            Name.text =cropRow.Name;
            // Stage 0 is shown as seedling, a stage equal to the crop's StageCount as mature, and
            // any stage in between as developing.
            if (Account.Instance.AccountGameData.CultivateData.CurrentStageIndex==0)
            {
                stage.text = "（幼苗期）";
            }
            else
            if (Account.Instance.AccountGameData.CultivateData.CurrentStageIndex==cropRow.StageCount)
            {
                stage.text = "（成熟期）";
            }
            else
            {
                stage.text = "（发育期）";
            }
        }

        public void UpdateSeedInfo(UserCultivateData userCultivateData)
        {
            // The growth value computed from the cultivation data picks one of four health lines.
            var plantStats = userCultivateData.CalculatePlantStats();
            // Thresholds fall at each quarter of growth, the average fit. For example, 0.3 gives the "a bit
            // unhealthy" line, and 0.75 or above gives the healthiest line.
            if (plantStats.growth < 0.25f)
            {
                SeedInfo.text = "它看起来病怏怏的喵";
            }
            else if (plantStats.growth < 0.5f)
            {
                SeedInfo.text = "它看起来有点不健康喵";
            }
            else if (plantStats.growth < 0.75f)
            {
                SeedInfo.text = "它看起来健康喵";
            }
            else
            {
                SeedInfo.text = "它看起来很健康喵";
            }
        }
        
    }
}
