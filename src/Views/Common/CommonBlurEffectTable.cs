/*
 * Blurs the game camera while a panel with this module has focus, and removes the blur when focus
 * leaves. The blur stays on if the newly focused view also carries this module, so moving between
 * two blurred panels does not flicker.
 */
using System;
using Framework.UI;
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using Views;
using BlurEffectType = System.BlurEffectType;

namespace Views.Common
{
    public class CommonBlurEffectTable : IC_AbstractModule
    {
        public BlurEffectType BlurEffectType = BlurEffectType.Blur;
        
        private float EffectDuration = 0.2f;
        

        /// <summary>
        /// Fades blur to 1 over EffectDuration seconds.
        /// </summary>
        public override void OnFocusActive()
        {
            //打开背景模糊
            MgrBase<CameraEffectUtils>.Instance.SetGameCamBlur(1, EffectDuration, null, BlurEffectType);
        }

        public override void OnFocusInactive()
        {
            // When the view now in focus has its own CommonBlurEffectTable, the blur is left for
            // that view to keep.
            if (SingletonBase<IC_Controller, UIManager>.Instance.CurFocusView != null &&
                SingletonBase<IC_Controller, UIManager>.Instance.CurFocusView.GetComponent<CommonBlurEffectTable>() !=
                null)
            {
                return;
            }
            //关闭背景模糊
            MgrBase<CameraEffectUtils>.Instance.SetGameCamBlur(0, EffectDuration, null, BlurEffectType);
        }
    }
}
