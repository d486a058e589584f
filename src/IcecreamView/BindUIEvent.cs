/*
 * IC_AbstractView.BindEvents finds methods carrying this attribute and registers them as
 * Action<EventArg> with the controller's event manager.
 */
using System;

namespace IcecreamView
{
    /// <summary>
    /// 标记模块方法 void (EventArg)：界面打开期间收到该事件码的事件
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class BindUIEvent : Attribute
    {
        public int EventCode { get; }

        public BindUIEvent(int eventCode)
        {
            EventCode = eventCode;
        }
    }
}
