using UnityEngine.UI;

namespace System.Guide
{
    /// <summary>
    /// Step that advances when CompleteButton is clicked. The listener stays bound after the step
    /// ends.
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
