/*
 * Guide trigger that shows a button while a step is armed and advances that step on click.
 * Disarming hides the button and forgets the step. The click listener is added once, in Awake,
 * which also hides the button at the start.
 */
using UnityEngine.UI;

namespace System.Guide.TriggerModel
{
    public class ScreenTouchTrigger : BaseGuideTrigger
    {
        public Button _Button;

        private GuideNode _curGuideNode;

        private void Awake()
        {
            _Button.onClick.AddListener(OnTrigger);
            _Button.gameObject.SetActive(false);
        }

        private void OnTrigger()
        {
            // Depends on the button being visible only while a step is armed, because
            // _curGuideNode is null otherwise.
            _curGuideNode.NextNode();
        }

        internal override void OnNodeActive(GuideNode node)
        {
            _curGuideNode = node;
            _Button.gameObject.SetActive(true);
        }

        internal override void OnNodeDeActive(GuideNode node)
        {
            _curGuideNode = null;
            _Button.gameObject.SetActive(false);
        }
    }
}
