/*
 * Runs a finite state machine keyed by enum values, with one StateMachine<TState> node per value.
 * AppendState registers nodes and binds each to this runner through InitNode. Active enters a
 * starting state. OpenState then moves between states, calling the old node's _OnExit and the new
 * node's _OnEnter alongside the public events. Kill exits the current node and drops every
 * registration. OpenState does nothing before Active, and after Kill the nodes must be appended
 * again before Active can succeed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.FSMLite
{
    public class StateMachineRunner<TState> where TState : Enum
    {
        /// <summary>
        /// 当前状态
        /// </summary>
        public TState CurrentState { get; private set; }

        /// <summary>
        /// 上一次状态
        /// </summary>
        public TState LastState { get; private set; }

        /// <summary>
        /// 记录是否激活过
        /// </summary>
        public bool IsActivated { get; private set; }

        /// <summary>
        /// // 存储状态和对应行为的字典
        /// </summary>
        private Dictionary<TState, StateMachine<TState>> _actionNodes;

        public event Action<TState> OnStateEnter;
        public event Action<TState> OnStateExit;
        public event Action<TState, TState> OnStateChange;


        public StateMachineRunner()
        {
            // 初始化字典
            _actionNodes = new Dictionary<TState, StateMachine<TState>>();
            IsActivated = false;

            // Because the base constructor calls this virtual method, a subclass override runs
            // before the subclass's own constructor body and field initialisation in that body.
            OnInit();
        }

        /// <summary>
        /// 自定义添加状态机节点
        /// </summary>
        public virtual void OnInit()
        {
        }

        /// <summary>
        /// 使用泛型添加状态机节点
        /// </summary>
        /// <param name="state"></param>
        /// <typeparam name="T">状态机节点</typeparam>
        /// <returns></returns>
        public StateMachineRunner<TState> AppendState<T>(TState state) where T : StateMachine<TState>
        {
            // T needs a public parameterless constructor. The instance is built before the
            // duplicate check, so a duplicate state still constructs one.
            var instance = Activator.CreateInstance<T>();
            if (!_actionNodes.ContainsKey(state))
            {
                _actionNodes.Add(state, instance);
                instance.InitNode(this, state);
            }
            else
            {
                // A duplicate only logs an error. The first node stays registered, and chaining
                // continues because the runner is still returned.
                Debug.LogError($"重复添加状态机节点 : {state}");
            }

            return this;
        }

        /// <summary>
        /// 使用实例化添加状态机节点（如果该状态机节点需要依赖注入或其他生命周期的支持，请用此方法添加）
        /// </summary>
        /// <param name="state"></param>
        /// <param name="actionNode"></param>
        /// <returns></returns>
        public StateMachineRunner<TState> AppendState(TState state, StateMachine<TState> actionNode)
        {
            if (!_actionNodes.ContainsKey(state))
            {
                _actionNodes.Add(state, actionNode);
                actionNode.InitNode(this, state);
            }
            else
            {
                Debug.LogError($"重复添加状态机节点 : {state}");
            }

            return this;
        }

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="state"></param>
        /// <param name="args"></param>
        /// <exception cref="Exception"></exception>
        public void Active(TState state, params object[] args)
        {
            // A second call is logged and ignored, so the start state cannot be re-entered this
            // way.
            if (IsActivated)
            {
                Debug.LogError("状态机已激活");
                return;
            }

            if (!_actionNodes.ContainsKey(state))
            {
                throw new Exception("无法激活状态机，因为该状态机没有指定状态： " + state);
            }

            IsActivated = true;
            // Starting with LastState equal to the start state means it holds a registered state
            // even before the first transition.
            LastState = state;
            CurrentState = state;
            // Here the enter event fires before the node's _OnEnter, whereas OpenState raises it
            // after.
            OnStateEnter?.Invoke(CurrentState);
            _actionNodes[CurrentState]._OnEnter(args);
        }


        /// <summary>
        /// 关闭状态机，如果不继续使用，可以手动设置为空
        /// </summary>
        public void Kill()
        {
            if (IsActivated)
            {
                OnStateExit?.Invoke(CurrentState);
                _actionNodes[CurrentState]._OnExit();
                // With the dictionary empty, a later Active throws unless states are appended
                // again.
                _actionNodes.Clear();
                IsActivated = false;
            }
        }

        /// <summary>
        /// 打开状态节点
        /// </summary>
        /// <param name="state"></param>
        /// <param name="args"></param>
        public void OpenState(TState state, params object[] args)
        {
            //如果没有激活不能打开
            if (!IsActivated)
            {
                return;
            }

            //同一个节点不打开
            if (CurrentState.Equals(state))
            {
                // Reopening the current state is ignored, so a self-transition never runs exit and
                // enter.
                return;
            }


            LastState = CurrentState;
            CurrentState = state;
            // For Idle to Run, the order is OnStateChange(Idle, Run), then Idle's _OnExit,
            // OnStateExit(Idle), Run's _OnEnter and OnStateEnter(Run). CurrentState is already Run
            // while Idle exits.
            OnStateChange?.Invoke(LastState, CurrentState);
            _actionNodes[LastState]._OnExit();
            OnStateExit?.Invoke(LastState);
            // An unregistered state throws KeyNotFoundException here, after the old node has
            // exited and CurrentState has changed.
            _actionNodes[CurrentState]._OnEnter(args);
            OnStateEnter?.Invoke(CurrentState);
        }

        /// <summary>
        /// 获取当前状态
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetCurStateMachine<T>() where T : StateMachine<TState>
        {
            if (IsActivated)
            {
                // The cast throws InvalidCastException if the current node is not a T. The method
                // returns null before Active or after Kill.
                return (T)_actionNodes[CurrentState];
            }

            return null;
        }
    }
}
