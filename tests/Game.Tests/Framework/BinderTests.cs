/*
 * Drives SliderBinder and IntFieldBinder through their Unity components and checks Value, the
 * shown text and OnValueChange. Private binder fields are filled by reflection before the binder
 * is enabled.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Views.ViewComponent;
using Xunit;

namespace Game.Tests.Framework
{
    public class BinderTests : EngineTest
    {
        /// <summary>
        /// Sets a private instance field by name. If the name does not match, GetField returns null
        /// and SetValue throws a NullReferenceException.
        /// </summary>
        private static void Set(object o, string field, object value) =>
            o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);

        [Fact]
        public void SliderBinderFollowsTheSliderAndWritesItsText()
        {
            var go = new GameObject("binder");
            // The fields are wired while the object is inactive and only activated afterwards, so
            // the binder sees them when it is enabled.
            go.SetActive(false);
            var slider = go.AddComponent<Slider>();
            slider.maxValue = 100;
            slider.value = 30;
            var text = go.AddComponent<Text>();
            var binder = go.AddComponent<SliderBinder>();
            Set(binder, "slider", slider);
            Set(binder, "text", text);
            Set(binder, "isTextNotNull", true);
            binder.ShowLimit = true;
            go.SetActive(true);
            Assert.Equal(30, binder.Value);
            var changes = new List<float>();
            binder.OnValueChange += changes.Add;
            slider.value = 41.6f;
            // With ShowLimit on, 41.6 is rounded to 42 and followed by "/" and the maximum.
            Assert.Equal("42/100", text.text);
            binder.Value = 150;
            // 150 is above maxValue, so the slider clamps it to 100.
            Assert.Equal(100, slider.value);
            Assert.Equal("100/100", text.text);
            // The events report the slider's clamped value of 100, not the 150 that was requested.
            Assert.Equal(new[] { 41.6f, 100f }, changes);
        }

        [Fact]
        public void IntFieldBinderKeepsTheLastNumberTheFieldHeld()
        {
            var go = new GameObject("field");
            var field = go.AddComponent<TMP_InputField>();
            field.text = "12";
            var binder = go.AddComponent<IntFieldBinder>();
            // The binder takes its first value from the field text already present when it is
            // added.
            Assert.Equal(12, binder.Value);
            var changes = new List<int>();
            binder.OnValueChange += changes.Add;
            field.text = "abc";
            // Non-numeric text keeps the last valid number and raises no event, since changes ends
            // up holding only 30 and 5.
            Assert.Equal(12, binder.Value);
            field.text = "30";
            binder.Value = 5;
            Assert.Equal("5", field.text);
            Assert.Equal(new[] { 30, 5 }, changes);
        }
    }
}
