// Stand-in for Cysharp UniTask: awaitable tasks whose waits are resumed by the player loop (Delay, Forget, async UniTask methods).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using Cysharp.Threading.Tasks.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private static readonly List<(UniTaskSource source, float end, bool unscaled, CancellationToken token)> Delays =
            new List<(UniTaskSource, float, bool, CancellationToken)>();

        private readonly UniTaskSource _source;

        static UniTask()
        {
            EngineLoop.AddUpdateHook(TickDelays);
            EngineLoop.OnReset += Delays.Clear;
        }

        internal UniTask(UniTaskSource source)
        {
            _source = source;
        }

        /// <summary>Completes once the game time (or the unscaled time) has advanced by the delay.</summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, CancellationToken cancellationToken = default)
        {
            var source = new UniTaskSource();
            float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
            Delays.Add((source, now + (float)delayTimeSpan.TotalSeconds, ignoreTimeScale, cancellationToken));
            return new UniTask(source);
        }

        private static void TickDelays()
        {
            foreach (var d in Delays.ToArray())
            {
                if (d.token.IsCancellationRequested)
                {
                    Delays.Remove(d);
                    d.source.SetException(new OperationCanceledException(d.token));
                }
                else if ((d.unscaled ? Time.unscaledTime : Time.time) >= d.end - 1e-4f)
                {
                    Delays.Remove(d);
                    d.source.SetResult();
                }
            }
        }

        public Awaiter GetAwaiter() => new Awaiter(_source);

        /// <summary>Runs on without being awaited; an exception is logged.</summary>
        public void Forget()
        {
            var source = _source;
            source?.OnCompleted(() =>
            {
                // Every exception is logged, including OperationCanceledException from a cancelled
                // Delay. By default, UniTask's Forget passes cancellation by silently and logs
                // only other exceptions.
                if (source.Error != null) Debug.LogException(source.Error.SourceException);
            });
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTaskSource _source;

            internal Awaiter(UniTaskSource source)
            {
                _source = source;
            }

            public bool IsCompleted => _source == null || _source.IsCompleted;

            public void GetResult() => _source?.Error?.Throw();

            public void OnCompleted(Action continuation) => _source.OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => _source.OnCompleted(continuation);
        }
    }

    /// <summary>The completion a UniTask waits for; continuations run where it completes (on the player loop).</summary>
    internal sealed class UniTaskSource
    {
        private List<Action> _continuations = new List<Action>();

        public bool IsCompleted { get; private set; }
        public ExceptionDispatchInfo Error { get; private set; }
        public IAsyncStateMachine Machine;

        public void SetResult()
        {
            if (IsCompleted) return;
            IsCompleted = true;
            var list = _continuations;
            _continuations = null;
            foreach (var c in list) c();
        }

        public void SetException(Exception e)
        {
            if (IsCompleted) return;
            Error = ExceptionDispatchInfo.Capture(e);
            SetResult();
        }

        /// <summary>
        /// Any number of continuations can wait on one source, so a task can be awaited more than
        /// once. UniTask allows a task to be awaited only once and throws on a second await.
        /// </summary>
        public void OnCompleted(Action continuation)
        {
            if (IsCompleted) continuation();
            else _continuations.Add(continuation);
        }
    }

}

namespace Cysharp.Threading.Tasks.CompilerServices
{
    /// <summary>The builder of `async UniTask` methods.</summary>
    public struct AsyncUniTaskMethodBuilder
    {
        private UniTaskSource _source;

        public static AsyncUniTaskMethodBuilder Create() => default;

        public UniTask Task => new UniTask(_source);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => _source?.SetResult();

        public void SetException(Exception exception)
        {
            _source ??= new UniTaskSource();
            _source.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(Resume(ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(Resume(ref stateMachine));
        }

        /// <summary>The source is made before the state machine is boxed, so the box and the caller share it.</summary>
        private Action Resume<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            _source ??= new UniTaskSource();
            _source.Machine ??= stateMachine;
            return _source.Machine.MoveNext;
        }
    }
}
