/*
 * Panel whose close button closes the view registered as "SeedPanel" by name. The info button's
 * handler and the open and close overrides are empty, and the Times label is never written here.
 */
using Framework.UI;
using Framework.Utils;
using IcecreamView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Views {
public class SeedPanel : IC_AbstractModule {

    [SerializeField] private Button CloseBtn;
    [SerializeField] private Button InfoBtn;
    [SerializeField] private TextMeshProUGUI Times;
    public override void OnInitView() {
        CloseBtn.onClick.AddListener(OnCloseBtnClick);
        InfoBtn.onClick.AddListener(OnInfoBtnClick);
    }

    private void OnInfoBtnClick() {
    }

    private void OnCloseBtnClick() {
        UIManager.Instance.CloseView("SeedPanel");
    }

    public override void OnOpenView(IC_ViewData parameters) { }

    public override void OnCloseView() { }

}
}
