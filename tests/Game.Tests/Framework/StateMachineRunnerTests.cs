/*
 * Runs StateMachineRunner with two nodes that record their enter and exit calls in a shared list.
 * This shows the order of state-change events and how a state opened from inside OnEnter is
 * handled. A second test shows that duplicate registration is logged and that a killed runner
 * cannot be activated again.
 */
using System;
using System.Collections.Generic;
using Framework.FSMLite;
using Xunit;

namespace Game.Tests.Framework
{
    public class StateMachineRunnerTests : EngineTest
    {
        public enum S
        {
            A,
            B
        }

        /// <summary>
        /// Static and shared between the tests, so each test clears it first.
        /// </summary>
        private static readonly List<string> Calls = new List<string>();

        public class NodeA : StateMachine<S>
        {
            protected override void OnEnter(params object[] args) => Calls.Add("enter A " + (args.Length > 0 ? args[0] : ""));
            protected override void OnExit() => Calls.Add("exit A");
        }

        public class NodeB : StateMachine<S>
        {
            protected override void OnEnter(params object[] args)
            {
                Calls.Add("enter B");
                // Opening A from inside B's OnEnter checks a switch that starts while another
                // switch is still in progress.
                stateMachineRunner.OpenState(S.A, "back");
            }

            protected override void OnExit() => Calls.Add("exit B");
        }

        [Fact]
        public void ActiveOpensAndSwitchesStatesInOrder()
        {
            Calls.Clear();
            var runner = new StateMachineRunner<S>().AppendState<NodeA>(S.A).AppendState<NodeB>(S.B);
            runner.OnStateChange += (from, to) => Calls.Add($"change {from}->{to}");
            runner.Active(S.A, "first");
            // Opening the current state again produces no calls.
            runner.OpenState(S.A);
            runner.OpenState(S.B);
            // OnStateChange fires before the old state exits and the new one enters, and the
            // nested switch to A runs after B's enter.
            Assert.Equal(new[] { "enter A first", "change A->B", "exit A", "enter B", "change B->A", "exit B", "enter A back" }, Calls);
            Assert.Equal(S.A, runner.CurrentState);
            Assert.Equal(S.B, runner.LastState);
        }

        [Fact]
        public void DuplicateIsRefusedAndKillEmptiesTheRunner()
        {
            Calls.Clear();
            var runner = new StateMachineRunner<S>().AppendState<NodeA>(S.A).AppendState<NodeA>(S.A);
            // The second AppendState for A writes an error to the log instead of throwing.
            Assert.Contains(Logs, l => l.StartsWith("Error: 重复添加状态机节点"));
            runner.Active(S.A);
            runner.Kill();
            Assert.False(runner.IsActivated);
            // Kill leaves the runner inactive, and Active on it then throws.
            Assert.Throws<Exception>(() => runner.Active(S.A));
        }
    }
}
