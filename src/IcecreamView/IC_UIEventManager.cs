/*
 * Keeps lists of handlers by integer event code and calls them synchronously when an event is
 * sent. BindEvent creates a code's list on first use and appends to it, so binding the same
 * handler twice makes it run twice. UnBindEvent removes one occurrence and leaves an emptied list
 * in place.
 */
using System;
using System.Collections.Generic;

namespace IcecreamView
{
    /// <summary>
    /// 界面事件总线：按事件码绑定回调，发送时同步调用
    /// </summary>
    public class IC_UIEventManager
    {
        private readonly Dictionary<int, List<Action<EventArg>>> _events = new Dictionary<int, List<Action<EventArg>>>();

        public void BindEvent(int eventCode, Action<EventArg> action)
        {
            if (!_events.TryGetValue(eventCode, out var list))
            {
                _events[eventCode] = list = new List<Action<EventArg>>();
            }
            list.Add(action);
        }

        public void UnBindEvent(int eventCode, Action<EventArg> action)
        {
            if (_events.TryGetValue(eventCode, out var list))
            {
                list.Remove(action);
            }
        }

        /// <summary>
        /// Calls the handlers bound at the time of sending, in binding order.
        /// </summary>
        public void SendEvent(int eventCode, params object[] args)
        {
            if (!_events.TryGetValue(eventCode, out var list))
            {
                return;
            }
            // One EventArg instance is shared by every handler of this send.
            var arg = new EventArg(args);
            // Looping over a copy lets a handler bind or unbind during the send. Handlers added
            // during the send run from the next send on.
            foreach (var action in list.ToArray())
            {
                action(arg);
            }
        }
    }
}
