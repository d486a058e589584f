/*
 * Result panel whose only action is the get button. It opens HomePanel and then closes itself,
 * both by name through the UI controller.
 */
using Framework.UI;
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using UnityEngine;
using UnityEngine.UI;
using Views;

namespace Views
{
    public class SettlementPanel : IC_AbstractModule
    {
        [SerializeField] private Button GetBtn;

        public override void OnInitView()
        {
            GetBtn.onClick.AddListener(OnGetBtnClick);
        }

        public override void OnOpenView(IC_ViewData parameters)
        {
            
        }

        public override void OnCloseView()
        {
            
        }

        private void OnGetBtnClick()
        {
            // Home opens before this panel closes, so a panel stays on screen at every point
            // between the two calls.
            SingletonBase<IC_Controller, UIManager>.Instance.OpenView("HomePanel");
            SingletonBase<IC_Controller, UIManager>.Instance.CloseView("SettlementPanel");
        }
    }
}
