/*
 * Ties a view prefab's modules to its IC_Controller. Init collects every IC_AbstractModule in the
 * children, including inactive ones, and points each one back at this view. It then calls
 * OnInitView on each, and Send later fans lifecycle calls out to all of them. BindEvents turns
 * each [BindUIEvent] method into a delegate registered with the event manager and records it, so
 * UnBindEvents can remove exactly those delegates.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace IcecreamView
{
    /// <summary>
    /// 界面：预制体根节点上的组件，持有其下所有模块，并替模块与控制器联络
    /// </summary>
    public class IC_AbstractView : MonoBehaviour
    {
        private IC_Controller _controller;
        private IC_AbstractModule[] _modules;
        /// <summary>
        /// The bindings are kept because UnBindEvents must pass the same delegate instances that
        /// were bound.
        /// </summary>
        private readonly List<(int code, Action<EventArg> action)> _events = new List<(int, Action<EventArg>)>();

        public IC_IViewInfo Info { get; private set; }

        internal void Init(IC_Controller controller, IC_IViewInfo info)
        {
            _controller = controller;
            Info = info;
            _modules = GetComponentsInChildren<IC_AbstractModule>(true);
            foreach (var module in _modules)
            {
                module.ViewConnector = this;
            }
            Send(m => m.OnInitView());
        }

        internal void Send(Action<IC_AbstractModule> call)
        {
            foreach (var module in _modules)
            {
                call(module);
            }
        }

        /// <summary>
        /// Binds the modules' [BindUIEvent] methods to the event manager.
        /// </summary>
        internal void BindEvents(IC_UIEventManager eventManager)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var module in _modules)
            {
                // GetMethods does not return private methods declared in a base class of the
                // module, so those are not bound.
                foreach (var method in module.GetType().GetMethods(flags))
                {
                    var bind = method.GetCustomAttribute<BindUIEvent>();
                    if (bind == null)
                    {
                        continue;
                    }
                    // CreateDelegate throws if the method's signature is not void (EventArg).
                    var action = (Action<EventArg>)method.CreateDelegate(typeof(Action<EventArg>), module);
                    eventManager.BindEvent(bind.EventCode, action);
                    _events.Add((bind.EventCode, action));
                }
            }
        }

        internal void UnBindEvents(IC_UIEventManager eventManager)
        {
            foreach (var (code, action) in _events)
            {
                eventManager.UnBindEvent(code, action);
            }
            // Clearing the list lets the next open bind fresh delegates without duplicates.
            _events.Clear();
        }

        public void CloseView()
        {
            // This closes by Info.Table; the controller keyed this view by the name it was opened
            // with.
            _controller.CloseView(Info.Table);
        }

        public void OpenView(string viewName)
        {
            _controller.OpenView(viewName);
        }
    }
}
