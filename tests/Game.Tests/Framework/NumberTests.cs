/*
 * Checks the guarded number types ENumber, ENumber64 and ESingleNumber: additions stop at zero,
 * and a value changed behind Write makes Read return 0. Also checks PeriodicityNumber's
 * once-per-day reset.
 */
using System;
using System.Reflection;
using Framework.Utils;
using Xunit;

namespace Game.Tests.Framework
{
    public class NumberTests
    {
        /// <summary>
        /// Writes the private _value directly, skipping Write, so the guard sees a value it did not
        /// store.
        /// </summary>
        private static void Tamper<T>(EData<T> data, T value) where T : struct =>
            typeof(EData<T>).GetField("_value", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(data, value);

        [Fact]
        public void CheckedNumbersAddDownToZeroAndReadZeroWhenChangedBehindWrite()
        {
            var n = new ENumber(5);
            n.Add(-3);
            // 5 + (-3) = 2, and the next -9 would give -7, so the result is floored to 0.
            Assert.Equal(2, n.Read);
            n.Add(-9);
            Assert.Equal(0, n.Read);
            n.Write(7);
            Tamper(n, 99);
            Assert.Equal(0, n.Read);
            n.Write(4);
            // Once tampering has been detected, even a later Write(4) still reads 0.
            Assert.Equal(0, n.Read);

            var l = new ENumber64(5);
            // 5 + 3,000,000,000 goes beyond int range, which shows the 64-bit version keeps the
            // full sum.
            l.Add(3_000_000_000);
            Assert.Equal(3_000_000_005, l.Read);
            l.Add(-4_000_000_000);
            Assert.Equal(0, l.Read);
            Tamper(l, 1);
            Assert.Equal(0, l.Read);

            var f = new ESingleNumber(1.5f);
            f.Add(0.25f);
            Assert.Equal(1.75f, f.Read);
            f.Add(-2f);
            Assert.Equal(0f, f.Read);
            Tamper(f, 3f);
            Assert.False(f.IsValid);
            Assert.Equal(0f, f.Read);
        }

        [Fact]
        public void PeriodicityNumberResetsOnceOnEachNewDay()
        {
            var day = new DateTime(2024, 3, 9);
            var p = new PeriodicityNumber(1);
            // The first check resets the value to 5, and Add(-2) then leaves 3.
            Assert.True(p.CheckTime(day.AddHours(22), 5));
            p.Add(-2);
            // Still the same day at about 23:54, so there is no reset and 3 remains.
            Assert.False(p.CheckTime(day.AddHours(23.9), 5));
            Assert.Equal(3, p.Read);
            Assert.True(p.IsToday(day.AddHours(1)));
            Assert.True(p.CheckTime(day.AddHours(24.5), 5));
            Assert.Equal(5, p.Read);
            Assert.False(p.IsToday(day));
            // The one-argument overload returns 3 after three day boundaries since the last check,
            // and 0 an hour later on the same day.
            Assert.Equal(3, p.CheckTime(day.AddDays(4).AddHours(10)));
            Assert.Equal(0, p.CheckTime(day.AddDays(4).AddHours(11)));
        }
    }
}
