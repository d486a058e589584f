/*
 * Guide step shown as a tip dialog with the node's Tip text instead of the guide panel. The dialog
 * receives NextNode as its callback, and leaving the step closes nothing.
 */
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using UnityEngine;
using Views;

namespace System.Guide
{
    public class GuideNode_TipWindow : GuideNode
    {
        [SerializeField] private string Title;

        internal override void OnGuidingLogic()
        {
            UIManagerExtend.OpenTip(SingletonBase<IC_Controller, Framework.UI.UIManager>.Instance, Tip, NextNode);
        }

        internal override void OnGuidedLogic()
        {
        }
    }
}
