// Stand-in for Unity's coroutines and yield instructions: null, another coroutine, nested enumerators, AsyncOperation.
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

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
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
                // Any yielded value other than another coroutine, an AsyncOperation or a nested
                // enumerator only holds the coroutine until the next frame, whatever its type,
                // while Unity gives WaitForSeconds its own timing.
                switch (current)
                {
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

    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;
        private bool _isDone;

        public bool isDone => _isDone;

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
            var c = _completed;
            _completed = null;
            c?.Invoke(this);
        }
    }
}
