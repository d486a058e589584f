/*
 * Round-trips objects through FJsonUtility to pin down which members its serializer writes and
 * which it reads back. Sample mixes members that should be skipped with containers, enums, engine
 * structs and inherited fields that should survive the trip. Logs checks that LiteDictionary keeps
 * insertion order and returns a default for missing keys. The untyped ToObject is read through
 * GetObject and related accessors, including its conversions and the exceptions it raises. A final
 * theory pins how StringUtils splits comma-separated number text.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using FJson;
using FJson.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests.FJson
{
    public class FJsonTests
    {
        public enum Kind
        {
            A,
            B,
            C
        }

        /// <summary>
        /// The list of these structs checks that struct elements and a non-ASCII string both come
        /// back intact.
        /// </summary>
        [Serializable]
        public struct Pair
        {
            public int a;
            public string b;
        }

        public class Plain
        {
            public int baseValue;
        }

        /// <summary>
        /// The two subclasses differ only in this attribute; the test expects baseValue 5 back for
        /// WithBase and 0 for WithoutBase, so only the attribute makes inherited fields serialize.
        /// </summary>
        [FSerializeBaseClass]
        public class WithBase : Plain
        {
            public int own;
        }

        public class WithoutBase : Plain
        {
            public int own;
        }

        public class Sample
        {
            /// <summary>
            /// Static members are expected to be left out of the JSON.
            /// </summary>
            public static int StaticValue = 1;
            /// <summary>
            /// Set to 9 before writing but read back as 2, so auto-properties are not serialized
            /// and a new object keeps its initializer.
            /// </summary>
            public int Property { get; set; } = 2;
            /// <summary>
            /// The "kept" entry is cut from the JSON before reading, so "init" coming back shows
            /// that absent keys leave the field initializer in place.
            /// </summary>
            public string kept = "init";
            public Kind kind;
            public List<Pair> pairs;
            public int[] numbers;
            public HashSet<string> tags;
            public Dictionary<string, List<int>> map;
            public Dictionary<Kind, float> byKind;
            public Vector3 position;
            public Quaternion rotation;
            public Color color;
            public WithBase withBase;
            public WithoutBase withoutBase;
            /// <summary>
            /// FSerialize pulls a private readonly field into the output; 1L &lt;&lt; 40 lies
            /// outside int range, so reading it back checks that long values keep full precision.
            /// </summary>
            [FSerialize] private readonly List<long> _hidden = new List<long>();
            /// <summary>
            /// A private field without FSerialize is skipped and reads back as 0 even though
            /// Skipped was set to 9.
            /// </summary>
            private int _skipped;

            public List<long> Hidden => _hidden;

            public int Skipped
            {
                get => _skipped;
                set => _skipped = value;
            }
        }

        [Fact]
        public void FieldsFollowTheSerializeRules()
        {
            var sample = new Sample
            {
                kind = Kind.C,
                pairs = new List<Pair> { new Pair { a = 1, b = "一" } },
                numbers = new[] { 3, 4 },
                tags = new HashSet<string> { "x", "y" },
                map = new Dictionary<string, List<int>> { ["k"] = new List<int> { 7 } },
                byKind = new Dictionary<Kind, float> { [Kind.B] = 0.1f },
                position = new Vector3(1, 2, 3),
                rotation = new Quaternion(0, 0.5f, 0, 1),
                color = new Color(0.2f, 0.4f, 0.6f, 1),
                withBase = new WithBase { baseValue = 5, own = 6 },
                withoutBase = new WithoutBase { baseValue = 5, own = 6 },
                Property = 9,
                Skipped = 9
            };
            sample.Hidden.Add(1L << 40);
            var json = FJsonUtility.ToJson(sample);
            Assert.DoesNotContain("StaticValue", json);
            Assert.DoesNotContain("Property", json);
            Assert.DoesNotContain("_skipped", json);

            // Replace removes the exact text "kept":"init", so it only matches compact output with
            // no spaces and a following member.
            var read = FJsonUtility.ToObject<Sample>(json.Replace("\"kept\":\"init\",", ""));
            Assert.Equal("init", read.kept);
            Assert.Equal(2, read.Property);
            Assert.Equal(0, read.Skipped);
            Assert.Equal(Kind.C, read.kind);
            Assert.Equal("一", read.pairs[0].b);
            Assert.Equal(new[] { 3, 4 }, read.numbers);
            Assert.True(read.tags.SetEquals(new[] { "x", "y" }));
            Assert.Equal(7, read.map["k"][0]);
            Assert.Equal(0.1f, read.byKind[Kind.B]);
            Assert.Equal(sample.position, read.position);
            Assert.Equal(sample.rotation, read.rotation);
            Assert.Equal(sample.color, read.color);
            Assert.Equal((5, 6), (read.withBase.baseValue, read.withBase.own));
            // Only own survives, because WithoutBase lacks FSerializeBaseClass and baseValue is
            // never written.
            Assert.Equal((0, 6), (read.withoutBase.baseValue, read.withoutBase.own));
            Assert.Equal(1L << 40, read.Hidden[0]);
        }

        public class Logs
        {
            /// <summary>
            /// One map carries the LiteDictionary attribute and the nested map does not; both are
            /// expected to round-trip.
            /// </summary>
            [LiteDictionary] public LiteDictionary<Kind, int> byKind = new LiteDictionary<Kind, int>();
            public LiteDictionary<int, LiteDictionary<int, int>> pools = new LiteDictionary<int, LiteDictionary<int, int>>();
        }

        [Fact]
        public void LiteDictionaryKeepsOrderThroughARoundTrip()
        {
            var logs = new Logs();
            // Trace: C=1, then A=2, then C+=5 gives 6, and B+=4 reads a missing key as 0 to give
            // 4, so the order is C, A, B.
            logs.byKind[Kind.C] = 1;
            logs.byKind.Add(Kind.A, 2);
            logs.byKind[Kind.C] += 5;
            logs.byKind[Kind.B] += 4;
            logs.pools[9] = new LiteDictionary<int, int>();
            logs.pools[9][30] = 1;
            logs.pools[9][10] = 2;

            var read = FJsonUtility.ToObject<Logs>(FJsonUtility.ToJson(logs));
            Assert.Equal(new[] { Kind.C, Kind.A, Kind.B }, read.byKind.Keys);
            Assert.Equal(new[] { 6, 2, 4 }, read.byKind.Values);
            Assert.Equal(new[] { 30, 10 }, read.pools[9].Keys);
            Assert.Equal(2, read.pools[9][10]);
            // Indexing a missing key returns 0 instead of throwing.
            Assert.Equal(0, read.pools[9][20]);
            Assert.False(read.pools.ContainsKey(1));
            read.byKind.Clear();
            Assert.Equal(0, read.byKind.Count);
        }

        [Fact]
        public void ToObjectReadsAnEnvelopeAndThrowsOnBadText()
        {
            // The code arrives as the string "200", t is a large integer, list mixes types, and
            // none is an explicit null.
            var obj = FJsonUtility.ToObject("{\"code\":\"200\",\"data\":{\"t\":1700000000123,\"list\":[1,\"a\"]},\"none\":null}");
            // GetObject<int> converts the string "200" to the number 200.
            Assert.Equal(200, obj.GetObject<int>("code"));
            Assert.True(obj.IsJsonObject("data"));
            Assert.False(obj.IsJsonArray("data"));
            var data = obj.GetJsonObject("data");
            // A numeric value is read as a string through GetObject<string>.
            Assert.Equal("1700000000123", data.GetObject<string>("t"));
            // Integers inside an untyped array come back as long, so 1L is expected rather than 1.
            Assert.Equal(new object[] { 1L, "a" }, data.GetJsonArray("list"));
            Assert.Null(obj.GetObject<string>("none"));
            // An explicit null and a missing key both give null.
            Assert.Null(obj.GetObject<string>("missing"));
            Assert.ThrowsAny<JsonException>(() => FJsonUtility.ToObject("{\"code\":"));
            // Valid JSON whose top level is an array is rejected with FormatException, while
            // truncated text fails with JsonException or a subtype.
            Assert.Throws<FormatException>(() => FJsonUtility.ToObject("[1]"));
        }

        /// <summary>
        /// DecodeRangeNum drops spaces and empty entries, then rejoins with commas.
        /// DecodeRangeNumList keeps only entries that parse as integers, so "0.5" stays in the
        /// joined text but is dropped from the list. Empty input gives empty results.
        /// </summary>
        [Theory]
        [InlineData("1, 2,,3 ", "1,2,3", new[] { 1, 2, 3 })]
        [InlineData(" -4 ,0.5", "-4,0.5", new[] { -4 })]
        [InlineData("", "", new int[0])]
        public void StringUtilsDecodeNumberLists(string text, string joined, int[] numbers)
        {
            Assert.Equal(joined, StringUtils.DecodeRangeNum(text));
            Assert.Equal(numbers, StringUtils.DecodeRangeNumList(text));
        }
    }
}
