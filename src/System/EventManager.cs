/*
 * Exposes the UI manager's event manager as a singleton, so EventManager.Instance resolves through
 * CreateInstance to UIManager.Instance.EventManager.
 */
using Framework.UI;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using IcecreamView;

namespace System
{
    public class EventManager : SingletonBase<IC_UIEventManager,EventManager>
    {
        protected override IC_UIEventManager CreateInstance()
        {
            return UIManager.Instance.EventManager;
        }
    }
}
