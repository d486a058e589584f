// Stand-in for Unity's coroutines and yield instructions: null, WaitForSeconds, WaitForEndOfFrame, nested enumerators, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private readonly MonoBehaviour _owner;
        private Func<bool> _until;
        private int _resumeFrame;
        internal readonly IEnumerator root;
        internal string methodName;
        internal bool atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            _owner = owner;
            root = routine;
            methodName = method;
            _stack.Push(routine);
        }

        public bool IsDone { get; private set; }

        internal bool Ready => !IsDone && Time.frameCount >= _resumeFrame && (_until == null || _until());

        internal void Stop()
        {
            if (IsDone) return;
            IsDone = true;
            _owner?.coroutines.Remove(this);
            EngineLoop.coroutines.Remove(this);
        }

        /// <summary>Runs the coroutine to its next wait.</summary>
        internal void Advance()
        {
            _until = null;
            atEndOfFrame = false;
            while (!IsDone)
            {
                var top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (IsDone) return;
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                _resumeFrame = Time.frameCount + 1;
                switch (current)
                {
                    case WaitForSeconds w:
                        float until = Time.time + w.seconds;
                        _resumeFrame = Time.frameCount;
                        _until = () => Time.time >= until;
                        break;
                    case WaitForSecondsRealtime r:
                        float untilReal = Time.realtimeSinceStartup + r.waitTime;
                        _resumeFrame = Time.frameCount;
                        _until = () => Time.realtimeSinceStartup >= untilReal;
                        break;
                    case WaitForEndOfFrame _:
                        atEndOfFrame = true;
                        _resumeFrame = Time.frameCount;
                        break;
                    case Coroutine other:
                        _until = () => other.IsDone;
                        break;
                    case AsyncOperation op:
                        _until = () => op.isDone;
                        break;
                    case IEnumerator nested:
                        _stack.Push(nested);
                        continue;
                }
                if (!EngineLoop.coroutines.Contains(this)) EngineLoop.coroutines.Add(this);
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        private float _until = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0) _until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < _until) return true;
                _until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => _predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;
        private bool _isDone;

        public bool isDone => _isDone;

        public float progress { get; protected set; }

        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (_isDone) value(this);
                else _completed += value;
            }
            remove => _completed -= value;
        }

        /// <summary>Marks the operation done and calls its listeners.</summary>
        protected internal void Complete()
        {
            if (_isDone) return;
            _isDone = true;
            progress = 1;
            var c = _completed;
            _completed = null;
            c?.Invoke(this);
        }
    }
}
