/*
 * Checks MiniGameObjectPool with a NonePoolObject prefab and a parent for shown objects, both made
 * fresh for each test. Without a hide parent, a returned object is deactivated and handed out
 * again on the next Create. With a hide parent, it is moved under that parent and stays active.
 */
using Framework.GamePool;
using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
    public class PoolTests : EngineTest
    {
        private readonly NonePoolObject _prefab;
        private readonly Transform _shown;

        public PoolTests()
        {
            _prefab = new GameObject("Item").AddComponent<NonePoolObject>();
            _shown = new GameObject("Shown").transform;
        }

        [Fact]
        public void ReturnedObjectsAreHiddenAndReused()
        {
            var pool = new MiniGameObjectPool<NonePoolObject>(_prefab);
            // The two-argument InitPool names the parent that created objects are placed under.
            pool.InitPool(_prefab, _shown);
            var a = pool.Create();
            var b = pool.Create();
            Assert.NotSame(a, b);
            Assert.Same(_shown, a.transform.parent);
            pool.Destroy(a);
            Assert.False(a.gameObject.activeSelf);
            // Create hands back the returned object before making a new one, and reactivates it.
            Assert.Same(a, pool.Create());
            Assert.True(a.gameObject.activeSelf);
            pool.DestroyAll();
            Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
            pool.ReleasePool();
            // After a frame, the objects freed by ReleasePool compare equal to null through
            // Unity's overloaded ==. Create then builds a fresh one.
            Run(1 / 30f);
            Assert.True(a == null && b == null);
            Assert.NotSame(a, pool.Create());
        }

        [Fact]
        public void WithAHideParentReturnedObjectsMoveThereAndComeBackToTheirParent()
        {
            var hidden = new GameObject("Hidden").transform;
            var other = new GameObject("Other").transform;
            var pool = new MiniGameObjectPool<NonePoolObject>();
            pool.InitPool(_prefab, hidden, _shown);
            var a = pool.Create();
            pool.Destroy(a);
            Assert.Same(hidden, a.transform.parent);
            // With a hide parent, returning an object moves it but leaves it active.
            Assert.True(a.gameObject.activeSelf);
            // Create(other) puts the reused object under the given parent instead of the shown
            // one.
            Assert.Same(a, pool.Create(other));
            Assert.Same(other, a.transform.parent);
        }
    }
}
