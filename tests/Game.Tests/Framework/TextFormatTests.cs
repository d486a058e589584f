/*
 * Checks the string extensions for Chinese numerals, shortened large numbers, durations,
 * percentages, Unix timestamps, colour tags and enum parsing, with each expected string written
 * out in full.
 */
using System;
using Script.Core.Utils.Extend;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    public class TextFormatTests
    {
        /// <summary>
        /// Skipped places inside a number become 零, as in 1005, and negative numbers start with 负.
        /// </summary>
        [Theory]
        [InlineData(0, "零")]
        [InlineData(12, "十二")]
        [InlineData(1005, "一千零五")]
        [InlineData(100000000, "一亿")]
        [InlineData(-123456, "负十二万三千四百五十六")]
        public void ChineseNumbers(int n, string text) => Assert.Equal(text, n.ShowChinese());

        /// <summary>
        /// Values up to 99999 are printed as they are. Larger ones keep four significant digits,
        /// truncated rather than rounded: 123456 gives 12.34万 and -99999999 gives -9999万. Anything
        /// too big for the largest unit gives 非常多.
        /// </summary>
        [Theory]
        [InlineData(99999, "99999")]
        [InlineData(123456, "12.34万")]
        [InlineData(-99999999, "-9999万")]
        [InlineData(12345678901, "123.4亿")]
        [InlineData(12345678901234, "12.34兆")]
        [InlineData(99999999999999999, "非常多")]
        public void BigNumbers(long n, string text) => Assert.Equal(text, n.ShowText());

        [Fact]
        public void TimesAndPercentages()
        {
            // 3605 seconds is 1 hour and 5 seconds, and the zero minutes are left out. 125 seconds
            // pads the minutes to 02.
            Assert.Equal("1小时05秒", 3605.ShowSecondsTime());
            Assert.Equal("02分05秒", 125.ShowSecondsTime());
            // This helper reads its input as minutes, so 125 gives 2 hours 05.
            Assert.Equal("2小时05分", NumberShowText.ShowTimeDataMinute(125));
            // Trailing zeros are dropped, so 1 shows as 100%. Passing 2 keeps two decimals.
            Assert.Equal("12.5%", 0.125f.ToPercentageString());
            Assert.Equal("100%", 1f.ToPercentageString());
            Assert.Equal("12.34%", 0.1234f.ToPercentageString(2));
        }

        [Fact]
        public void TimeStampsRoundTrip()
        {
            var time = DateTimeOffset.FromUnixTimeMilliseconds(1_700_000_000_123).LocalDateTime;
            // ToTimeStamp13 counts milliseconds and ToTimeStamp counts seconds. With the 123 ms
            // removed, the two agree after multiplying by 1000.
            Assert.Equal(time.ToTimeStamp13() - 123, time.AddMilliseconds(-123).ToTimeStamp() * 1000);
            Assert.Equal(time, time.ToTimeStamp13().GetDateTime13());
        }

        [Fact]
        public void ColourTagsAndEnumNames()
        {
            // The alpha of 0.2 is left out of the hex, which keeps only RGB.
            Assert.Equal("<color=#FF00FF>hi</color>", "hi".ToColorString(new Color(1f, 0f, 1f, 0.2f)));
            Assert.Equal("<color=red>hi</color>", "hi".ToColorString("red"));
            Assert.Equal(LogType.Warning, "Warning".ToEnum<LogType>());
            // With a fallback, an unknown name returns that fallback; without one, it throws
            // ArgumentException.
            Assert.Equal(LogType.Log, "nope".ToEnum(LogType.Log));
            Assert.Throws<ArgumentException>(() => "nope".ToEnum<LogType>());
        }
    }
}
