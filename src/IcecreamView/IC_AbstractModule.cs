/*
 * Base class for view modules. IC_AbstractView collects them at init and sets ViewConnector, and
 * IC_Controller then calls the virtual hooks, which do nothing unless overridden.
 */
using UnityEngine;

namespace IcecreamView
{
    /// <summary>
    /// 界面模块：挂在界面预制体上，由控制器按界面的生命周期调用
    /// </summary>
    public abstract class IC_AbstractModule : MonoBehaviour
    {
        /// <summary>
        /// 所属界面，用于关闭自身或打开其他界面
        /// </summary>
        public IC_AbstractView ViewConnector { get; internal set; }

        /// <summary>
        /// 界面实例创建后调用一次
        /// </summary>
        public virtual void OnInitView()
        {
        }

        /// <summary>
        /// 每次打开调用；没有参数时为 null
        /// </summary>
        public virtual void OnOpenView(IC_ViewData parameters)
        {
        }

        /// <summary>
        /// This runs on close, before the view's bound events are removed.
        /// </summary>
        public virtual void OnCloseView()
        {
        }

        /// <summary>
        /// 界面实例销毁前调用
        /// </summary>
        public virtual void OnDestroyView()
        {
        }

        /// <summary>
        /// This runs after OnOpenView when the owning view takes focus; OnFocusInactive runs when
        /// another view, or none, takes focus.
        /// </summary>
        public virtual void OnFocusActive()
        {
        }

        public virtual void OnFocusInactive()
        {
        }
    }
}
