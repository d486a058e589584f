// Stand-in for Unity's player loop: steps frames of 1/30 s of game time for the Player and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly List<Invocation> Invocations = new List<Invocation>();
        private static readonly List<Action> UpdateHooks = new List<Action>();
        private static readonly List<Action> MainThreadQueue = new List<Action>();

        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs after the MonoBehaviours' Update each frame (tween, task and web request stand-ins).</summary>
        public static void AddUpdateHook(Action hook) => UpdateHooks.Add(hook);

        public static void RemoveUpdateHook(Action hook) => UpdateHooks.Remove(hook);

        /// <summary>Queues work from another thread to run on the loop's next frame.</summary>
        public static void Post(Action action)
        {
            lock (MainThreadQueue) MainThreadQueue.Add(action);
        }

        /// <summary>Like Unity's main-thread context: an await begun on the loop resumes on a later frame.</summary>
        private sealed class LoopContext : System.Threading.SynchronizationContext
        {
            public override void Post(System.Threading.SendOrPostCallback d, object state) => EngineLoop.Post(() => d(state));

            public override System.Threading.SynchronizationContext CreateCopy() => this;
        }

        private static readonly LoopContext Context = new LoopContext();

        /// <summary>Steps one frame.</summary>
        public static void Step() => OnLoop(StepFrame);

        /// <summary>Runs host work (a click, a command) on the loop's thread context without stepping a frame.</summary>
        public static void OnLoop(Action action)
        {
            var outer = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(Context);
            try
            {
                action();
            }
            finally
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(outer);
            }
        }

        private static void StepFrame()
        {
            Time.Advance(FrameTime);
            Action[] posted;
            lock (MainThreadQueue)
            {
                posted = MainThreadQueue.ToArray();
                MainThreadQueue.Clear();
            }
            foreach (var a in posted) Guard(a);
            RunStarts();
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started && Live(mb)) mb.Send("Update");
            }
            foreach (var c in coroutines.ToArray())
            {
                if (c.Ready) c.Advance();
            }
            RunInvokes();
            foreach (var hook in UpdateHooks.ToArray()) Guard(hook);
            RunStarts();
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started && Live(mb)) mb.Send("LateUpdate");
            }
            RunDestroys();
        }

        /// <summary>Steps frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Steps frames until the condition holds or the seconds run out; true when it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60)
        {
            int frames = Mathf.RoundToInt(maxSeconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        private static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (!mb.started && Live(mb))
                    {
                        any = true;
                        mb.RunStart();
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj) => DestroyQueue.Add(obj);

        private static void RunDestroys()
        {
            var due = DestroyQueue.ToArray();
            DestroyQueue.Clear();
            foreach (var obj in due)
            {
                if (obj != null) obj.DestroyNow();
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            Invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner) => Invocations.RemoveAll(i => i.owner == (object)owner);

        private static void RunInvokes()
        {
            foreach (var inv in Invocations.ToArray())
            {
                if (inv.at > Time.time + 1e-4f) continue;
                Invocations.Remove(inv);
                if (inv.owner == null || !inv.owner.gameObject.activeInHierarchy) continue;
                var m = inv.owner.GetType().GetMethod(inv.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                Guard(() => m?.Invoke(inv.owner, null));
            }
        }

        /// <summary>Destroys every object and forgets every wait and hook's state, for a fresh start in the tests.</summary>
        public static void Reset()
        {
            // a second pass takes the objects that OnDisable/OnDestroy made while the first ran
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (var go in GameObject.sceneObjects.ToArray())
                {
                    if (go.transform.parent == null) go.DestroyNow();
                }
            }
            GameObject.sceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            DestroyQueue.Clear();
            Invocations.Clear();
            lock (MainThreadQueue) MainThreadQueue.Clear();
            QuitRequested = false;
            Time.Reset();
            OnReset?.Invoke();
        }

        /// <summary>Lets the other stand-ins drop their state on Reset.</summary>
        public static event Action OnReset;

        internal static void Quit()
        {
            foreach (var mb in behaviours.ToArray()) mb.Send("OnApplicationQuit");
            QuitRequested = true;
        }
    }
}
