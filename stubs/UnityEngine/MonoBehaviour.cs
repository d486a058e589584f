// Stand-in for Unity's MonoBehaviour: Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy in Unity's order, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] private bool _onEnableSent;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static MethodInfo FindMessage(Type type, string message)
        {
            if (Messages.TryGetValue((type, message), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(message, Flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            return Messages[(type, message)] = m;
        }

        /// <summary>Sends a message; an exception is logged, as the engine does, and the loop goes on.</summary>
        internal object Send(string message)
        {
            var m = FindMessage(GetType(), message);
            if (m == null) return null;
            try
            {
                return m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, this);
            }
            return null;
        }

        internal bool Has(string message) => FindMessage(GetType(), message) != null;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.behaviours.Add(this);
                Send("Awake");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabled && !_onEnableSent)
            {
                _onEnableSent = true;
                Send("OnEnable");
            }
        }

        internal void Deactivate(bool destroying = false)
        {
            if (_onEnableSent)
            {
                _onEnableSent = false;
                Send("OnDisable");
            }
            if (!destroying)
            {
                StopAllCoroutines();
                return;
            }
            StopAllCoroutines();
            EngineLoop.CancelInvokes(this);
            if (awoken)
            {
                Send("OnDestroy");
                EngineLoop.behaviours.Remove(this);
            }
        }

        internal override void OnEnabledChanged()
        {
            if (gameObject == null || !gameObject.activeInHierarchy) return;
            if (enabled) Activate();
            else if (_onEnableSent)
            {
                _onEnableSent = false;
                Send("OnDisable");
            }
        }

        internal void RunStart()
        {
            started = true;
            var result = Send("Start");
            if (result is IEnumerator routine) StartCoroutine(routine);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, null);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = GetType().GetMethod(methodName, Flags);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            var c = StartCoroutine(routine);
            if (c != null) c.methodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray())
                if (c.root == routine) c.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.ToArray())
                if (c.methodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1);

        public void CancelInvoke() => EngineLoop.CancelInvokes(this);

        public void CancelInvoke(string methodName) => EngineLoop.CancelInvokes(this, methodName);

        public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName);

        public bool IsInvoking() => EngineLoop.IsInvoking(this, null);

        public static void print(object message) => Debug.Log(message);
    }
}
