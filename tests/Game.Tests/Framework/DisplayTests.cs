/*
 * Covers the display helpers: the CameraGroup singleton and its lookup by camera type, particle
 * scale shrinking on narrow resolutions, frame-rate settings and the FPS label. Tests that change
 * shared engine state either put it back or set every value they assert.
 */
using System.Collections.Generic;
using System.Reflection;
using Framework.Utils;
using Script.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CameraType = Framework.Utils.CameraType;

namespace Game.Tests.Framework
{
    public class DisplayTests : EngineTest
    {
        [Fact]
        public void CameraGroupKeepsTheFirstAndFindsCamerasByType()
        {
            var first = new GameObject("CameraGroup").AddComponent<CameraGroup>();
            var main = new GameObject("Main").AddComponent<Camera>();
            var cameras = new List<CameraNode> { new CameraNode { Type = CameraType.Main, Camera = main } };
            // The camera list is private and is filled by reflection before the frame in which the
            // group registers.
            typeof(CameraGroup).GetField("Cameras", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(first, cameras);
            var second = new GameObject("copy").AddComponent<CameraGroup>();
            Run(0.05f);
            // After one frame the duplicate's entire GameObject is destroyed, and the first group
            // stays as Instance.
            Assert.True(second.gameObject == null);
            Assert.Same(first, CameraGroup.Instance);
            Assert.Same(main, CameraGroup.Instance.GetCamera(CameraType.Main));
            Assert.Null(CameraGroup.Instance.GetCamera(CameraType.UI));
            Assert.False(CameraGroup.Instance.HasCamera(CameraType.UI));
        }

        [Fact]
        public void EffectsShrinkOnNarrowScreensOnly()
        {
            // Screen resolution is shared engine state, so it is saved here and restored in
            // finally.
            var (width, height) = (Screen.width, Screen.height);
            try
            {
                Screen.SetResolution(648, 1440, true);
                var root = new GameObject("fx");
                var child = new GameObject("spark");
                child.transform.SetParent(root.transform);
                child.transform.localScale = new Vector3(2, 2, 2);
                child.AddComponent<ParticleSystem>();
                child.SetActive(false);
                var adjust = root.AddComponent<EffectScaleAdjust>();
                // At 648x1440 the child's scale goes from 2 to 1.8, a factor of 0.9, even though
                // the child is inactive.
                Assert.Equal(1.8f, child.transform.localScale.x, 4);
                Screen.SetResolution(1080, 1920, true);
                adjust.Adjust();
                // Adjusting again at 1080x1920 gives back 2 rather than 1.8, so the scale is
                // worked out from the value it had before shrinking.
                Assert.Equal(new Vector3(2, 2, 2), child.transform.localScale);
            }
            finally
            {
                Screen.SetResolution(width, height, true);
            }
        }

        [Fact]
        public void FrameRateTurnsVSyncOff()
        {
            QualitySettings.vSyncCount = 1;
            // Setting a rate turns vSync off, because targetFrameRate would otherwise be ignored.
            GameQualitySettings.SetFPS(60);
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(60, Application.targetFrameRate);
            GameQualitySettings.SetFPS();
            // Calling with no argument puts the target back to -1, the platform default.
            Assert.Equal(-1, Application.targetFrameRate);
        }

        [Fact]
        public void ShowFpsInfoShowsTheFramesOfEachWindow()
        {
            var fps = new GameObject("fps").AddComponent<ShowFpsInfo>();
            fps.tvFpsInfo = fps.gameObject.AddComponent<Text>();
            fps.showTime = 0.5f;
            Run(0.4f);
            // The label stays empty until the first 0.5 second window has ended.
            Assert.Equal("", fps.tvFpsInfo.text);
            Run(0.2f);
            Assert.Equal(" FPS: 30", fps.tvFpsInfo.text);
        }
    }
}
