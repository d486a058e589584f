/*
 * Drives one growth-option banner. Init takes the menu data, gives the background a tint that
 * depends on the option type, loads the icon and rebuilds one toggle per option by cloning a
 * hidden template. It then restores any saved selection without raising OnOptionChanged.
 * Afterwards, picks from ChooseController reach OnSelectMenu. That method moves the two marker
 * images under the chosen toggle, switches the indicator lights, writes the index back into the
 * shared menu data and raises OnOptionChanged.
 */
using System.Collections.Generic;
using Framework.Asset;
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Views.Cultivate
{
    public class ActiveBanner : MonoBehaviour
    {
        [Header("状态指示灯")]
        public Image lightRed;      // 红色亮的（未选中时显示）
        public Image darkRed;       // 红色暗的（选中时显示）
        public Image lightGreen;    // 绿色亮的（选中时显示）
        public Image darkGreen;     // 绿色暗的（未选中时显示）
    
        [Header("核心组件")]
        public Image Icon;
        public Image BackGround;
        public TextMeshProUGUI table;
        public ChooseController chooseController;
        public ActiveBannerMenuToggle togglePrefab;

        /// <summary>
        /// A negative CurIndex means nothing is selected.
        /// </summary>
        public bool HasSelect => _menuData != null && _menuData.CurIndex >= 0;
        
        
        public RectTransform selectNutient;
        public RectTransform ChoiceImage;
        
        private readonly List<ActiveBannerMenuToggle> activeBannerMenuToggles =
            new List<ActiveBannerMenuToggle>();
        /// <summary>
        /// Shared with the caller, so OnSelectMenu's write to CurIndex is visible outside this
        /// banner.
        /// </summary>
        private GrowthOptionConfig.GrowthOptionMenuData _menuData;


        /// <summary>
        /// Reads _menuData, so it needs Init to have run first.
        /// </summary>
        public GrowthOptionConfig.EType MenuType => _menuData.OptionType;
        /// <summary>
        /// Raised only on selections made after Init finishes, with the menu type and the chosen
        /// option row.
        /// </summary>
        public System.Action<GrowthOptionConfig.EType, RofGrowthOptionsRow> OnOptionChanged;
        /// <summary>
        /// True only while Init runs; OnSelectMenu checks it so that restoring a saved selection
        /// does not count as a user change.
        /// </summary>
        private bool _isInit;
        public void Init(GrowthOptionConfig.GrowthOptionMenuData menuData)
        {
            _isInit = true;
            _menuData = menuData;

            var menuType = menuData.OptionType;
            var datas = menuData.GrowthOption;
    
            // Seeded by the option type, so a given type gets the same tint every time. Each
            // channel falls between 0.7 and 1.0; for example, a draw of 0.5 gives 0.85.
            var random = new System.Random((int)menuData.OptionType);
            float r = (float)(random.NextDouble() * 0.3 + 0.7);
            float g = (float)(random.NextDouble() * 0.3 + 0.7);
            float b = (float)(random.NextDouble() * 0.3 + 0.7);
            BackGround.color = new Color(r, g, b, 1);
    
            int curIndex = menuData.CurIndex;
            table.text = SingleScriptableObject<GrowthOptionConfig>.Instance.GetGrowthOptionName(menuType);
            
            var asset = Framework.Utils.SingletonTemplate.MgrBase<AssetManager>.Instance
                .LoadAlwaysAsset<Texture2D>(_menuData.ImagePath);

            // On a failed load the error is logged and the previous sprite stays in place.
            if (asset == null)
            {
                Debug.LogError($"[ActiveBanner] 找不到图片: {_menuData.ImagePath}");
            }
            else
            {
                Icon.sprite = Sprite.Create(asset,
                    new Rect(0, 0, asset.width, asset.height),
                    new Vector2(0.5f, 0.5f));
            }

            
            // The markers go back under the banner first, so they aren't destroyed along with
            // the toggle they were put under by an earlier selection.
            selectNutient.SetParent(transform);
            ChoiceImage.SetParent(transform);
            // Destroys every sibling of the template, which removes toggles from an earlier Init
            // but keeps the template.
            for (int i = togglePrefab.transform.parent.childCount - 1; i >= 0; i--)
            {
                var child = togglePrefab.transform.parent.GetChild(i);
                if (child != togglePrefab.transform)
                {
                    Destroy(child.gameObject);
                }
            }
            // The list is cleared together with the destroyed toggles, so ChooseController only
            // receives the new set.
            activeBannerMenuToggles.Clear();

            foreach (var row in datas)
            {
                ActiveBannerMenuToggle toggle = Instantiate(togglePrefab, togglePrefab.transform.parent);
                toggle.gameObject.SetActive(true);
                // Blocks visual changes so that InitToggle's ChangeState(false) does not toggle
                // the clone's background before the selection is restored.
                toggle.BlockVisualChange = true; 
                toggle.InitToggle(row);
                activeBannerMenuToggles.Add(toggle);
            }

            // Only the clones are meant to be seen, so the template is hidden once all clones
            // exist.
            togglePrefab.gameObject.SetActive(false);
            

            chooseController.RefreshChoose(activeBannerMenuToggles);
            // Unsubscribing first keeps a repeated Init from attaching the handler twice.
            chooseController.OnSelect -= OnSelectMenu;
            chooseController.OnSelect += OnSelectMenu;

            var hasSelection = curIndex >= 0;
            // Lights and markers are set before the restore; OnSelectMenu sets them again if a
            // selection exists.
            UpdateVisualState(hasSelection);


            foreach (var toggle in activeBannerMenuToggles)
            {
                toggle.BlockVisualChange = false;
            }

            // 现在设置选中状态（此时才触发事件，OnSelectMenu会更新样式）
            if (hasSelection)
            {
                // Per the comment above, this raises OnSelect. It runs while _isInit is still
                // true, so OnOptionChanged is not raised.
                chooseController.ActiveChoose(curIndex);
                
                // 确保选中项的动画资源在正确位置
                if (curIndex >= 0 && curIndex < activeBannerMenuToggles.Count)
                {
                    var selectedToggle = activeBannerMenuToggles[curIndex];
                    selectNutient.SetParent(selectedToggle.transform);
                    selectNutient.anchoredPosition = Vector2.zero;

                    ChoiceImage.SetParent(selectedToggle.transform);
                    ChoiceImage.anchoredPosition = Vector2.zero;
                
                    selectNutient.gameObject.SetActive(true);
                    ChoiceImage.gameObject.SetActive(true);
                    // Placed last among the toggle's children so that it draws above the toggle's
                    // own graphics.
                    selectNutient.SetAsLastSibling();
                }
            }
            else
            {
                selectNutient.gameObject.SetActive(false);
                ChoiceImage.gameObject.SetActive(false);
            }

            // Cleared only after the restore, so later clicks raise OnOptionChanged.
            _isInit = false;
            // 不在这里调用ChangeState，因为在Toggle.InitToggle时已经正确设置了_state状态
            // OnSelect事件会在下次点击时正常触发
        }
        /// <summary>
        /// Handles every selection, whether restored or clicked. It copies _isInit at the start,
        /// and the markers, lights and CurIndex are updated in both cases.
        /// </summary>
        private void OnSelectMenu(ChooseEntity chooseEntity)
        {
            var init = _isInit;
            selectNutient.SetParent(chooseEntity.transform);
            selectNutient.anchoredPosition = Vector2.zero;

            
            ChoiceImage.SetParent(chooseEntity.transform);
            ChoiceImage.anchoredPosition = Vector2.zero;
            
            UpdateVisualState(true);

            selectNutient.SetAsLastSibling();
            
            // 选中
            _menuData.CurIndex = chooseEntity.ChooseIndex;
            if (init) return;
            // Entities of other types still move the markers and set CurIndex, but no event is
            // raised for them.
            if (chooseEntity is ActiveBannerMenuToggle toggle)
            {
                OnOptionChanged?.Invoke(MenuType, toggle.ToggleRof);
            }
        }
        /// <summary>
        /// A selected banner shows dark red and light green, an unselected one shows light red and
        /// dark green, and the two markers are visible only when selected.
        /// </summary>
        private void UpdateVisualState(bool isSelected)
        {
            if (isSelected)
            {
                darkRed.gameObject.SetActive(true);
                lightGreen.gameObject.SetActive(true);
                lightRed.gameObject.SetActive(false);
                darkGreen.gameObject.SetActive(false);
                selectNutient.gameObject.SetActive(true);
                ChoiceImage.gameObject.SetActive(true);
            }
            else
            {
                lightRed.gameObject.SetActive(true);
                darkGreen.gameObject.SetActive(true);
                darkRed.gameObject.SetActive(false);
                lightGreen.gameObject.SetActive(false);
                selectNutient.gameObject.SetActive(false);
                ChoiceImage.gameObject.SetActive(false);
            }
        }
    }
}
