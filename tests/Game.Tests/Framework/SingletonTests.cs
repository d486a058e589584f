/*
 * Checks the singleton bases. SingletonBase and MgrBase create their instance once, and MgrBase's
 * InstanceHook can hide it. MgrMonoBase and SingletonMonoBase build their own named GameObject and
 * remove a copy already in the scene a frame later, leaving that copy's GameObject in place.
 */
using Framework.Utils.SingletonTemplate;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    public class SingletonTests : EngineTest
    {
        public class Thing
        {
        }

        public class ThingHolder : SingletonBase<Thing, ThingHolder>
        {
            public static int Inits;
            public static Thing SeenInInit;

            protected override void OnInit()
            {
                Inits++;
                // Instance is already set when OnInit runs, so reading it here returns the new
                // object without creating it a second time.
                SeenInInit = Instance;
            }
        }

        public class Mgr : MgrBase<Mgr>
        {
            public static int Creates;
            public static bool Open = true;
            protected override void OnCreateMgr() => Creates++;
            /// <summary>
            /// While the hook returns false, Instance gives null; after reopening, the same
            /// instance returns and OnCreateMgr has run only once.
            /// </summary>
            protected override bool InstanceHook() => Open;
        }

        public class MonoMgr : MgrMonoBase<MonoMgr>
        {
            public int Inits;
            protected override void InitMgr() => Inits++;
        }

        public class Part : MonoBehaviour
        {
        }

        [Fact]
        public void PlainSingletonsAreMadeOnce()
        {
            var thing = ThingHolder.Instance;
            Assert.Same(thing, ThingHolder.Instance);
            Assert.Same(thing, ThingHolder.SeenInInit);
            Assert.Equal(1, ThingHolder.Inits);

            var mgr = Mgr.Instance;
            Mgr.Open = false;
            Assert.Null(Mgr.Instance);
            Mgr.Open = true;
            Assert.Same(mgr, Mgr.Instance);
            Assert.Equal(1, Mgr.Creates);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ComponentSingletonsReplaceSceneCopiesOnTheirOwnObject(bool mgr)
        {
            var old = new GameObject("old");
            // A copy already attached to a scene object before Instance is first read.
            UnityEngine.Component oldPart = mgr ? old.AddComponent<MonoMgr>() : old.AddComponent<Part>();
            UnityEngine.Component made = mgr ? MonoMgr.Instance : SingletonMonoBase<Part>.Instance;
            Assert.Same(made, mgr ? MonoMgr.Instance : SingletonMonoBase<Part>.Instance);
            // Each kind makes its instance on a new GameObject with its own naming pattern.
            Assert.Equal(mgr ? "Mgr:[MonoMgr]" : "Mgr::Part", made.gameObject.name);
            if (mgr) Assert.Equal(1, ((MonoMgr)made).Inits);
            Run(0.05f);
            // After a frame the old component is destroyed but its GameObject is kept, and the
            // made instance survives.
            Assert.True(oldPart == null);
            Assert.False(old == null);
            Assert.False(made == null);
        }
    }
}
