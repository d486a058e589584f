/*
 * Runs one tutorial guide at a time as a chain of GuideNode steps and records finished guides in
 * account system data. PlayGuide skips a guide already recorded, stores the table name and
 * callback, and starts the first node. Each node registers itself through ShowGuideNode and
 * advances through NextNode, which closes the current step and then starts the linked node or
 * completes the guide. CompleteGuide saves the table name and clears state before invoking the
 * callback, so the callback can start another guide.
 */
using Framework.Save;
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using UnityEngine;

namespace System.Guide
{
    public class GuideMgr : MgrBase<GuideMgr>
    {
        private string _curGuideTable;

        private GuideNode _curGuideNode;

        private Action _callback;

        protected override void OnCreateMgr()
        {
        }

        public GuideNode CurGuideNode => _curGuideNode;

        public bool HasGuiding(string guideTable)
        {
            // Also true when nothing is running and null is passed, because two nulls compare
            // equal.
            return string.Equals(guideTable, _curGuideTable);
        }

        public bool HasGuide(string guideTable)
        {
            return Account.Instance.AccountSystemData.CompleteGuideTable.Contains(guideTable);
        }

        public void PlayGuide(GuideNode node, string guideTable, Action callback = null)
        {
            // Returns before touching any state, so a guide that is already running keeps running.
            if (HasGuide(guideTable)) return;
            _callback = callback;
            _curGuideTable = guideTable;
            node.StartNode();
        }

        public void StopGuide(string guideTable)
        {
            // Does nothing for a completed guide's name. A null or empty name, or any name not yet
            // completed, resets whatever guide is running, even a different one.
            if (!string.IsNullOrEmpty(guideTable) && HasGuide(guideTable)) return;
            ResetData();
        }

        public void CompleteGuide()
        {
            Account.Instance.AccountSystemData.CompleteGuideTable.Add(_curGuideTable);
            Account.Instance.Save(SaveData.AccountSystemData);
            // The callback is captured first because ResetData clears it.
            Action temp = _callback;
            ResetData();
            temp?.Invoke();
        }

        private void ResetData()
        {
            // Lets the current node disarm its trigger and close its own view before the reference
            // is dropped.
            if (_curGuideNode != null)
            {
                if (_curGuideNode._guideTrigger != null)
                {
                    _curGuideNode._guideTrigger.OnNodeDeActive(_curGuideNode);
                }
                _curGuideNode.OnGuidedLogic();
            }

            _curGuideNode = null;
            _callback = null;
            _curGuideTable = null;
        }

        internal void ShowGuideNode(GuideNode node)
        {
            _curGuideNode = node;
            _curGuideNode.OnGuidingLogic();
        }

        internal void NextNode(GuideNode node)
        {
            // Closes whichever step is current, which is not necessarily the node passed in.
            if (_curGuideNode != null) _curGuideNode.OnGuidedLogic();
            if (node.nextNode != null)
            {
                node.nextNode.StartNode();
            }
            else
            {
                CompleteGuide();
            }
        }
    }
}
