/*
 * Lets the player pick a crop from the crops config table. Opening the view fills the scroll list
 * with every row, and clicking a cell selects it and reveals the select button. That button stores
 * an MvpCropData built from the selected row and closes the view.
 */
using System.Collections.Generic;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Framework.Utils.UITools;
using Framework.Utils.UITools.CommonScroll;
using Framework.Utils.UITools.CommonScroll.ScrollView;
using Game;
using IcecreamView;
using MVP.Data;
using UnityEngine;

namespace Views {
public class MvpSeedSelectPanel : IC_AbstractModule {
    [SerializeField] private FButton btn_select;
    [SerializeField] private CommonScrollView scrollView;
    private List<RofCropsRow> m_crops;
    public override void OnInitView() {
        btn_select.gameObject.SetActive(false);
        btn_select.onClick.AddListener((() => {
            // The selected index is applied to m_crops directly, which works because the scroll
            // view was given the same rows in the same order.
            Account.Instance.AccountGameData.MvpCropData = MvpCropData.CreateByCropRow(m_crops[scrollView.Context.CurSelectedIndex()]);
            ViewConnector.CloseView();
        }));
    }

    public override void OnOpenView(IC_ViewData parameters) {
        scrollView.Init();
        m_crops = MgrBase<RofManagerConfig>.Instance.RofCropsTable.GetAllRow();
        scrollView.UpdateData(new List<object>(m_crops));
        scrollView.OnCellClicked(OnClickCell);
    }

    private void OnClickCell(ScrollCellLogic obj) {
        scrollView.Context.SelectedIndex = obj.Index;
        btn_select.gameObject.SetActive(true);
        scrollView.RefreshCell();
    }

    public override void OnCloseView() { }
}
}
