using UnityEngine.UI;

namespace System.Guide
{
    /// <summary>
    /// Step that advances when CompleteButton is clicked while it is the running step.
    /// </summary>
    public class GuideNode_Button : GuideNode
    {
        public Button CompleteButton;

        protected override void OnInit()
        {
            if (CompleteButton != null)
            {
                CompleteButton.onClick.AddListener(NextNode);
            }
        }
    }
}
