/*
 * Base class for one state of an enum-keyed machine. InitNode stores the runner for the subclass
 * to use, and the public _OnEnter and _OnExit forward to the protected OnEnter and OnExit that
 * each state implements.
 */
using System;

namespace Framework.FSMLite
{
    /// <summary>
    /// 状态机节点，由 StateMachineRunner 创建并驱动
    /// </summary>
    public abstract class StateMachine<TState> where TState : Enum
    {
        /// <summary>
        /// 所属的状态机
        /// </summary>
        protected StateMachineRunner<TState> stateMachineRunner;

        public void InitNode(StateMachineRunner<TState> runner, TState state)
        {
            stateMachineRunner = runner;
        }

        public void _OnEnter(object[] args)
        {
            OnEnter(args);
        }

        public void _OnExit()
        {
            OnExit();
        }

        protected abstract void OnEnter(params object[] args);

        protected abstract void OnExit();
    }
}
