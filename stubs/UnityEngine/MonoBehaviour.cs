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
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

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
            StopAllCoroutines();
            if (!destroying) return;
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
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }
}
