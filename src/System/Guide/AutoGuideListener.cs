/*
 * Plays one step of a tutorial chain: after DelayTime, if GuideMgr.HasGuide returns false for
 * GuideTable the object is shown and GuideNode is played, otherwise the object hides itself and
 * hands the check to NextGuideListener. CheckGuide keeps a single pending timer. OnEnable starts
 * it when IsAutoStart is set, and OnDisable kills it and, for auto-start listeners, stops the
 * table's guide. NextGuide and CompleteGuide only act while GuideMgr reports this table as
 * guiding.
 */
using Framework.Timer;
using Framework.Utils.SingletonTemplate;
using UnityEngine;
using UnityEngine.Events;

namespace System.Guide
{
    public class AutoGuideListener : MonoBehaviour
    {
        public AutoGuideListener NextGuideListener;
        public string GuideTable;
        public GuideNode GuideNode;
        public bool IsAutoStart;
        public float DelayTime;
        
        /// <summary>
        /// Handle of the one pending delayed check; it is replaced on each CheckGuide and killed on
        /// disable.
        /// </summary>
        private TimeHandler _timeHandler;

        public UnityEvent CompleteGuideEvent;
        
        public void NextGuide()
        {
            if (MgrBase<GuideMgr>.Instance.HasGuiding(GuideTable))
            {
                MgrBase<GuideMgr>.Instance.NextNode(MgrBase<GuideMgr>.Instance.CurGuideNode);
            }
        }
        
        public void CompleteGuide()
        {
            if ( MgrBase<GuideMgr>.Instance.HasGuiding(GuideTable))
            {
                MgrBase<GuideMgr>.Instance.CompleteGuide();
                CompleteGuideEvent?.Invoke();
                // After completing, the next listener in the chain runs its own delayed check.
                if (NextGuideListener != null)
                {
                    NextGuideListener.CheckGuide();
                }
            }
        }
        
        private void OnEnable()
        {
            if (IsAutoStart)
            {
                CheckGuide();
            }
        }

        public void CheckGuide()
        {
            // Killing the previous timer first keeps repeated calls from queuing several checks.
            _timeHandler?.Kill();
            _timeHandler = GameUpdateMgr.Instance.CreateTimer(DelayTime, ()=>
            {
                if (!MgrBase<GuideMgr>.Instance.HasGuide(GuideTable))
                {
                    gameObject.SetActive(true);
                    MgrBase<GuideMgr>.Instance.PlayGuide(this.GuideNode, GuideTable);
                    return;
                }
                gameObject.SetActive(false);
                if (NextGuideListener != null)
                {
                    NextGuideListener.CheckGuide();
                }
            });
            
        }

        private void OnDisable()
        {
            _timeHandler?.Kill();
            if (IsAutoStart)
            {
                MgrBase<GuideMgr>.Instance.StopGuide(GuideTable);
            }
        }
    }
}
