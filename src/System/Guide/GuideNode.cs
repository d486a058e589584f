/*
 * One step of a guide chain, set up in the inspector with tip text, a mask flag, window padding, a
 * camera type, an optional trigger and a link to the following step. StartNode makes this node the
 * manager's current step, which opens the guide panel with this node as its data. It then runs
 * OnInit once per instance and arms the trigger. Subclasses override OnGuidingLogic and
 * OnGuidedLogic to change how the step is shown and closed, and OnInit for one-time setup such as
 * hooking a button.
 */
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace System.Guide
{
    public class GuideNode : MonoBehaviour
    {
        [SerializeField] [TextArea] internal string Tip;

        [SerializeField] internal bool IsMask;

        [SerializeField] internal GuideNode nextNode;

        [SerializeField] internal Vector2 guideWindowExpend = new Vector2(65, 65);

        [SerializeField] internal Framework.Utils.CameraType fromCameraType;

        [SerializeField] internal TriggerModel.BaseGuideTrigger _guideTrigger;

        public int code;

        private bool _isInit;

        internal virtual void StartNode()
        {
            // Registering first means that when OnInit and the trigger run, CurGuideNode is
            // already this node, so NextNode calls they make are accepted.
            MgrBase<GuideMgr>.Instance.ShowGuideNode(this);
            if (!_isInit)
            {
                _isInit = true;
                OnInit();
            }

            if (_guideTrigger != null)
            {
                _guideTrigger.OnNodeActive(this);
            }
        }

        /// <summary>
        /// Disarms the trigger before moving on, so the next node can reuse the same trigger
        /// object. Only the running step moves the guide on.
        /// </summary>
        public virtual void NextNode()
        {
            if (MgrBase<GuideMgr>.Instance.CurGuideNode != this) return;
            if (_guideTrigger != null)
            {
                _guideTrigger.OnNodeDeActive(this);
            }

            MgrBase<GuideMgr>.Instance.NextNode(this);
        }

        internal virtual void OnGuidingLogic()
        {
            SingletonBase<IC_Controller, Framework.UI.UIManager>.Instance.OpenView("GuidePanel", new IC_ViewData(this));
        }

        internal virtual void OnGuidedLogic()
        {
            SingletonBase<IC_Controller, Framework.UI.UIManager>.Instance.CloseView("GuidePanel");
        }

        protected virtual void OnInit()
        {
        }
    }
}
