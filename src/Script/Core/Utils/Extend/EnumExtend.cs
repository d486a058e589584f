/*
 * Picks random members of an enum type from one shared generator. The extension overloads ignore
 * the value they are called on and use only T, so every member of the enum gives the same
 * distribution. The exclusion overloads and the list method redraw until they land on an allowed
 * or unused member.
 */
using System;
using System.Collections.Generic;

namespace Script.Core.Utils.Extend
{
    public static class EnumExtend
    {
        // One generator for every call, so calls made close together do not share a seed.
        private static readonly Random _random = new Random();

        public static T RandomEnum<T>()
        {
            // With no Enum constraint, a non-enum T reaches Enum.GetValues, which throws
            // ArgumentException.
            Array values = Enum.GetValues(typeof(T));
            return (T)values.GetValue(_random.Next(values.Length));
        }

        public static T RandomEnum<T>(this T value) where T : Enum
        {
            Array values = Enum.GetValues(typeof(T));
            return (T)values.GetValue(_random.Next(values.Length));
        }

        public static T RandomEnum<T>(this Enum value, T excludeValue) where T : Enum
        {
            Array values = Enum.GetValues(typeof(T));
            var result = (T)values.GetValue(_random.Next(values.Length));

            // The loop ends only if at least one member differs from excludeValue.
            while (result.Equals(excludeValue))
            {
                result = (T)values.GetValue(_random.Next(values.Length));
            }

            return result;
        }

        public static T RandomEnum<T>(this Enum value, T[] excludeValues) where T : Enum
        {
            Array values = Enum.GetValues(typeof(T));
            var result = (T)values.GetValue(_random.Next(values.Length));

            while (Array.IndexOf(excludeValues, result) != -1)
            {
                result = (T)values.GetValue(_random.Next(values.Length));
            }

            return result;
        }

        public static System.Collections.Generic.List<T> RandomEnumList<T>(int count)
        {
            // The count is clamped to the number of members, so for a three-member enum a request
            // for 5 returns 3 distinct members, and a negative count returns an empty list.
            count = Math.Clamp(count, 0, Enum.GetValues(typeof(T)).Length);

            Array allEnum = Enum.GetValues(typeof(T));
            List<T> result = new List<T>();
            
            for (int i = 0; i < count; i++)
            {
                var t = (T) allEnum.GetValue(_random.Next(allEnum.Length));

                while (result.Contains(t))
                {
                    t = (T) allEnum.GetValue(_random.Next(allEnum.Length));
                }

                result.Add(t);
            }

            return result;
        }
    }
}
