/*
 * Wraps text in rich-text color tags and parses strings into enum values.
 */
using System;
using UnityEngine;

namespace Script.Core.Utils.Extend
{
    public static class StringExtend
    {
        public static string ToColorString(this string content, string color)
        {
            return $"<color={color}>{content}</color>";
        }
        
        public static string ToColorString(this string content, Color color)
        {
            // Only the RGB hex is written, so alpha is dropped; Color.red gives <color=#FF0000>.
            return $"<color=#{ColorUtility.ToHtmlStringRGB(color)}>{content}</color>";
        }
        
        public static T ToEnum<T>(this string value) where T : Enum
        {
            // Throws on a name that matches no member; the overload below returns the given
            // default instead.
            return (T)Enum.Parse(typeof(T),  value);
        }
        
        public static T ToEnum<T>(this string value, T defaultValue) where T : Enum
        {
            if (Enum.TryParse(typeof(T), value, out var result))
            {
                return (T)result;
            }

            return defaultValue;
        }
    }
}
