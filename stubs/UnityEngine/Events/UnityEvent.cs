// Stand-in for Unity's UnityEvent and UnityAction: the persistent calls serialized with the event (target object, method name), then the runtime listeners in the order they were added.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] protected List<Delegate> listeners = new List<Delegate>();
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>Runs before the runtime listeners, as Unity does.</summary>
        protected void CallPersistent(params object[] args)
        {
            foreach (var call in m_PersistentCalls) call.Invoke(args);
        }
    }

    /// <summary>A call set in the inspector: a method by name on the target object (a GameObject target stands for its component of the named type).</summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] private Object m_Target;
        [SerializeField] private string m_TargetAssemblyTypeName;
        [SerializeField] private string m_MethodName;

        internal void Invoke(object[] args)
        {
            object target = m_Target;
            if (m_Target is GameObject go && !string.IsNullOrEmpty(m_TargetAssemblyTypeName))
            {
                target = go.GetComponent(Type.GetType(m_TargetAssemblyTypeName, true));
            }
            if (target == null || target is Object o && o == null) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            // the event's own arguments (a dynamic call) or none
            var method = target.GetType().GetMethods(flags).Where(m => m.Name == m_MethodName)
                             .OrderByDescending(m => m.GetParameters().Length)
                             .FirstOrDefault(m => m.GetParameters().Length == args.Length || m.GetParameters().Length == 0)
                         ?? throw new MissingMethodException(target.GetType().Name, m_MethodName);
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            CallPersistent();
            foreach (var l in listeners.ToArray()) ((UnityAction)l)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            CallPersistent(arg0);
            foreach (var l in listeners.ToArray()) ((UnityAction<T0>)l)(arg0);
        }
    }
}
