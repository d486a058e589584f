/*
 * Owns every view instance by name and the list of open views, bottom to top. OpenView creates a
 * view through the config when needed, activates it and binds its events, then moves it to the
 * top. It then calls OnOpenView on its modules and gives it focus. CloseView reverses this and has
 * the config remove views marked isOnce. When the focused view closes, focus passes to the topmost
 * open view. Init must run first, since it sets the config and the parent transform that
 * CreateView uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace IcecreamView
{
    /// <summary>
    /// 界面控制器：按名字创建、打开、关闭界面，维护打开顺序与焦点，持有界面事件总线
    /// </summary>
    public class IC_Controller
    {
        private IC_IViewConfig _config;
        private readonly Dictionary<string, IC_AbstractView> _views = new Dictionary<string, IC_AbstractView>();
        /// <summary>
        /// 打开的界面，自下而上
        /// </summary>
        private readonly List<IC_AbstractView> _openViews = new List<IC_AbstractView>();

        public IC_UIEventManager EventManager { get; } = new IC_UIEventManager();

        /// <summary>
        /// 界面的父节点（第一个画布节点）
        /// </summary>
        public Transform BaseRoot { get; private set; }

        public IC_AbstractView CurFocusView { get; private set; }

        public void Init(IC_IViewConfig config, IList<CanvasNode> canvasNodes)
        {
            _config = config;
            // Only the first canvas node is used; an empty list throws here.
            BaseRoot = canvasNodes[0].transform;
            _config.OnInit();
            foreach (var table in _config.GetCacheTables())
            {
                // Cached views are created now and hidden without being opened, so none of them
                // gets OnOpenView or event binding yet; names the config lacks give null and are
                // skipped.
                CreateView(table)?.gameObject.SetActive(false);
            }
            var defaultTable = _config.GetDefaultViewTable();
            if (defaultTable != null)
            {
                OpenView(defaultTable);
            }
        }

        public void OpenView(string viewName)
        {
            OpenView(viewName, null, null, true);
        }

        public void OpenView(string viewName, IC_ViewData data)
        {
            OpenView(viewName, null, data, true);
        }

        /// <summary>
        /// onOpened runs once the view is open.
        /// </summary>
        public void OpenView(string viewName, Action onOpened, IC_ViewData data)
        {
            OpenView(viewName, onOpened, data, true);
        }

        /// <summary>
        /// With isFocus false the view opens on top but the focus stays where it is.
        /// </summary>
        public void OpenView(string viewName, bool isFocus)
        {
            OpenView(viewName, null, null, isFocus);
        }

        private void OpenView(string viewName, Action onOpened, IC_ViewData data, bool isFocus)
        {
            // An existing instance is reused; otherwise one is created, and CreateView returns
            // null for names the config does not contain.
            if (!_views.TryGetValue(viewName, out var view) && (view = CreateView(viewName)) == null)
            {
                Debug.LogError("[IC_Controller] 没有界面：" + viewName);
                return;
            }
            // Opening an open view only runs OnOpenView again.
            if (!_openViews.Contains(view))
            {
                // Only a view that was not open is activated and bound, so one view's events are
                // not bound twice.
                view.gameObject.SetActive(true);
                view.BindEvents(EventManager);
            }
            // Removing and then adding moves the view to the top of the list before its modules
            // run.
            _openViews.Remove(view);
            _openViews.Add(view);
            // OnOpenView may open or close views, including this one.
            view.Send(m => m.OnOpenView(data));
            // If OnOpenView closed this view, Remove fails and the method stops: focus does not
            // change and onOpened is not called.
            if (!_openViews.Remove(view))
            {
                return; // the view closed itself while opening
            }
            // views opened by its OnOpenView stay below it
            _openViews.Add(view);
            // The sibling order under BaseRoot matches the top of the open list.
            view.transform.SetAsLastSibling();
            if (isFocus)
            {
                SetFocus(view);
            }
            onOpened?.Invoke();
        }

        public void CloseView(string viewName)
        {
            CloseView(viewName, null);
        }

        /// <summary>
        /// onClosed runs after the view is closed, or at once when it was not open.
        /// </summary>
        public void CloseView(string viewName, Action onClosed)
        {
            // Remove succeeds only for an open view; closing a closed or unknown view just calls
            // onClosed.
            if (_views.TryGetValue(viewName, out var view) && _openViews.Remove(view))
            {
                Shut(view);
                view.gameObject.SetActive(false);
                // isOnce views are dropped from _views, so the next OpenView builds a fresh
                // instance.
                if (view.Info.isOnce)
                {
                    _views.Remove(viewName);
                    // OnDestroyView runs after OnCloseView and after the view is hidden; the
                    // config then disposes of the object, and IC_Resource_ViewConfig destroys it.
                    view.Send(m => m.OnDestroyView());
                    _config.OnRemoveView(view);
                }
                if (CurFocusView == view)
                {
                    // Focus falls to the new top view, or to null when none is open.
                    SetFocus(_openViews.LastOrDefault());
                }
            }
            onClosed?.Invoke();
        }

        public bool IsOpenedView(string viewName)
        {
            return _views.TryGetValue(viewName, out var view) && _openViews.Contains(view);
        }

        /// <summary>
        /// Closes and removes every view and releases the config.
        /// </summary>
        public void Dispose()
        {
            // Open views get OnCloseView and have their events unbound before OnDestroyView;
            // closed cached views get only OnDestroyView.
            foreach (var view in _views.Values)
            {
                if (_openViews.Contains(view))
                {
                    Shut(view);
                }
                view.Send(m => m.OnDestroyView());
                _config.OnRemoveView(view);
            }
            _views.Clear();
            _openViews.Clear();
            // Cleared directly, so no OnFocusInactive is sent.
            CurFocusView = null;
            _config.OnDispose();
        }

        private IC_AbstractView CreateView(string viewName)
        {
            if (!_config.ContainsKey(viewName))
            {
                return null;
            }
            var info = _config.OnAddView(viewName);
            // The instance is parented under BaseRoot and named after viewName, the same key it is
            // stored under.
            var view = Object.Instantiate(info.View, BaseRoot);
            view.gameObject.name = viewName;
            _views[viewName] = view;
            // OnInitView runs on all modules right after instantiation, before any open.
            view.Init(this, info);
            return view;
        }

        private void Shut(IC_AbstractView view)
        {
            view.Send(m => m.OnCloseView());
            view.UnBindEvents(EventManager);
        }

        /// <summary>
        /// CurFocusView is already the new view when the old one's OnFocusInactive runs.
        /// </summary>
        private void SetFocus(IC_AbstractView view)
        {
            var old = CurFocusView;
            // Refocusing the same view sends no callbacks.
            if (old == view)
            {
                return;
            }
            CurFocusView = view;
            // Either side may be null, when focus starts from none or ends with no open view.
            old?.Send(m => m.OnFocusInactive());
            view?.Send(m => m.OnFocusActive());
        }
    }
}
