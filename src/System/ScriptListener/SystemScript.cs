/*
 * Connects methods marked with BindUIEvent to the UI event manager by reflection. Active scans the
 * runtime type's public and non-public instance methods. It wraps each marked method that takes
 * exactly one EventArg in a delegate, binds it under the attribute's event code and records it by
 * code. DeActive unbinds every recorded delegate. OnAddGold applies a gold change, shows a tip and
 * saves the account.
 */
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using Script.Core.Utils.Extend;
using System.AchieveSystem;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Views;

namespace System.ScriptListener
{

    public class SystemScript
    {
        public void Active()
        {
            // A new dictionary replaces any earlier records, so each Active must be followed by
            // its DeActive before the next Active.
            _eventDict = new Dictionary<int, List<Action<EventArg>>>();

            const BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
            MethodInfo[] methodInfos = GetType().GetMethods(bindingFlags);
            _initUIEvent(this, methodInfos);
        }

        public void DeActive()
        {
            _removeEvent();
        }

        #region 自动注册事件

        private Dictionary<int, List<Action<EventArg>>> _eventDict;

        private void _addEvent(int code, Action<EventArg> action)
        {
            if (!_eventDict.ContainsKey(code))
            {
                _eventDict[code] = new List<Action<EventArg>>();
            }
            // The same delegate instance is kept here because unbinding needs that exact
            // reference.
            _eventDict[code].Add(action);
            SingletonBase<IC_UIEventManager, EventManager>.Instance.BindEvent(code, action);
        }

        private void _initUIEvent(object target, MethodInfo[] mMethods)
        {
            foreach (var mMethodInfo in mMethods)
            {
                var attrs = mMethodInfo.GetCustomAttributes(typeof(BindUIEvent), false);
                if (attrs.Length <= 0)
                {
                    continue;
                }
                // Only the first attribute is used.
                var uiEvent = attrs[0] as BindUIEvent;
                var argTypes = mMethodInfo.GetParameters();
                // Marked methods with any other signature are skipped without notice.
                if (argTypes.Length == 1 && argTypes[0].ParameterType == typeof(EventArg))
                {
                    Action<EventArg> action = (rArg) => { mMethodInfo.Invoke(target, new object[] { rArg }); };
                    _addEvent(uiEvent.EventCode, action);
                }
            }
        }


        private void _removeEvent()
        {
            foreach (var code in _eventDict.Keys)
            {
                foreach (var act in _eventDict[code])
                {
                    SingletonBase<IC_UIEventManager, EventManager>.Instance.UnBindEvent(code, act);
                }
            }
        }
        #endregion


        #region Event Local System

        // 新增/扣除游戏币
        [BindUIEvent((int) EEvents.OnAddGold)]
        private void OnAddGold(EventArg arg)
        {
            // Mathf.RoundToInt rounds halves to even: 2.5 becomes 2 and 3.5 becomes 4.
            int value = Mathf.RoundToInt(Convert.ToSingle(arg[0]));
            MgrBase<global::Account>.Instance.AccountGameData.AddCurrency(value,true);
            // 开启提示
            if (value > 0)
            {
                SingletonBase<IC_Controller, Framework.UI.UIManager>.Instance.OpenPropTip("金币 <sprite name=gold> " +
                    "<b>" + ("+ " + value).ToColorString(Color.green) + "</b>");
                // Only gains count toward the lifetime coin achievement. A zero change shows no
                // tip but is still saved.
                MgrBase<AchievementMgr>.Instance.Push(AchievementCode.TotalCoin,value);//记录历史获得金币总数
            }
            else if (value < 0)
            {
                SingletonBase<IC_Controller, Framework.UI.UIManager>.Instance.OpenPropTip("金币 <sprite name=gold> " +
                    "<b>" + value.ToString().ToColorString(Color.red) + "</b>");
            }
            MgrBase<global::Account>.Instance.Save();
        }

        #endregion
    }

}
