/*
 * Checks the list and enum random helpers by using weights or exclusions that leave only one
 * possible result, repeated 20 times. It also checks input that makes the helpers throw, and that
 * shuffling and range picks keep the set of elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Utils.Extend;
using Script.Core.Utils.Extend;
using Xunit;

namespace Game.Tests.Framework
{
    public class RandomExtendTests
    {
        private enum E
        {
            A,
            B,
            C
        }

        [Fact]
        public void WeightedPicks()
        {
            var items = new List<string> { "a", "b", "c" };
            for (var i = 0; i < 20; i++)
            {
                // Unique draw of 3 with "b" at weight 0: "a" and "c" come first in either order,
                // and "b" is taken last only once the weighted items are used up.
                var unique = items.WeightRandomList(new[] { 5, 0, 5 }, 3, true);
                Assert.Equal(new[] { "a", "c" }, unique.Take(2).OrderBy(s => s));
                Assert.Equal("b", unique[2]);
                Assert.Equal("c", items.WeightRandomList(new[] { 0, 0, 4 }));
                // Without uniqueness, the only weighted item can be picked twice.
                Assert.Equal(new[] { "b", "b" }, items.WeightRandomList(new[] { 0, 1, 0 }, 2, false));
                // Three draws from weights [0, 2, 0] can only return index 1.
                Assert.Equal(new[] { 1, 1, 1 }, new[] { 0, 2, 0 }.WeightRandomRangeToIndexAry(3));
            }
            // Throws when the weight count differs from the item count, and when a unique draw
            // asks for more items than exist.
            Assert.Throws<Exception>(() => items.WeightRandomList(new[] { 1, 1 }));
            Assert.Throws<Exception>(() => items.WeightRandomList(new[] { 1, 1, 1 }, 4, true));
        }

        [Fact]
        public void ShuffleAndRandomGet()
        {
            var items = Enumerable.Range(0, 20).ToList();
            // Shuffle(true) returns a shuffled copy and leaves the source list in its original
            // order.
            var copy = items.Shuffle(true);
            Assert.Equal(Enumerable.Range(0, 20), items);
            Assert.Equal(items, copy.OrderBy(i => i));
            Assert.NotEqual(items, copy);
            // Asking for 30 from 20 items returns all 20, each once.
            var range = items.RandomGetRange(30);
            Assert.Equal(items, range.OrderBy(i => i));
            Assert.Equal(3, items.RandomGetRange(3).Distinct().Count());
            Assert.Contains(items.RandomGet(), items);
        }

        [Fact]
        public void RandomEnumsKeepTheirExclusionsAndDoNotRepeat()
        {
            for (var i = 0; i < 20; i++)
            {
                // Excluding A and B leaves only C.
                Assert.Equal(E.C, E.A.RandomEnum(new[] { E.A, E.B }));
                Assert.NotEqual(E.B, E.A.RandomEnum(E.B));
            }
            // Asking for 5 gives the 3 members once each, so the count is capped at the enum size.
            Assert.Equal(new[] { E.A, E.B, E.C }, EnumExtend.RandomEnumList<E>(5).OrderBy(e => e));
        }
    }
}
