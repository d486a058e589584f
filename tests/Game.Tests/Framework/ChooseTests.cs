/*
 * Builds three ChooseEntity items under one root and drives ChooseController and
 * ChooseMultipleController through simulated button clicks. Selection is read from each entity's
 * ChooseObject active state and from the controllers' current choice properties and events. Run
 * advances the engine so that deferred work, such as auto-selection and destruction, takes effect.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Framework.Utils.UITools.ChooseHandler;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Framework
{
    public class ChooseTests : EngineTest
    {
        /// <summary>Three entities under the root, each with a Button and a ChooseObject child.</summary>
        private static List<ChooseEntity> Entities(GameObject root)
        {
            var list = new List<ChooseEntity>();
            for (var i = 0; i < 3; i++)
            {
                var go = new GameObject("item" + i);
                go.transform.SetParent(root.transform);
                go.AddComponent<Button>();
                var entity = go.AddComponent<ChooseEntity>();
                // The child's active state is what Shown reads to tell whether the entity is
                // selected.
                entity.ChooseObject = new GameObject("on");
                entity.ChooseObject.transform.SetParent(go.transform);
                list.Add(entity);
            }
            return list;
        }

        /// <summary>
        /// Fires the Button's click handler with null event data, as a pointer click would.
        /// </summary>
        private static void Click(ChooseEntity e) => e.GetComponent<Button>().OnPointerClick(null);

        private static bool[] Shown(IEnumerable<ChooseEntity> list) => list.Select(e => e.ChooseObject.activeSelf).ToArray();

        [Fact]
        public void ChooseControllerKeepsOneChoiceSetByClicks()
        {
            var root = new GameObject("choose");
            var items = Entities(root);
            var ctrl = root.AddComponent<ChooseController>();
            // With auto refresh and auto first select, the first entity is chosen one frame later
            // without any click.
            ctrl.IsAutoRefresh = ctrl.IsAutoFirstSelect = true;
            var selected = new List<int>();
            ctrl.OnSelect += e => selected.Add(e.ChooseIndex);
            Run(0.05f);
            Assert.Same(items[0], ctrl.CurChoose);
            Click(items[2]);
            Assert.Same(items[2], ctrl.CurChoose);
            Assert.Equal(new[] { false, false, true }, Shown(items));
            // 0 comes from the automatic first selection and 2 from the click.
            Assert.Equal(new[] { 0, 2 }, selected);

            var clicked = 0;
            ctrl.OnClickChooseEntity += _ => clicked++;
            // In readonly mode, clicks still raise OnClickChooseEntity but no longer change the
            // choice.
            ctrl.IsReadonlyHandler = true;
            Click(items[1]);
            Assert.Equal(1, clicked);
            Assert.Same(items[2], ctrl.CurChoose);
            ctrl.ClearChooseEntity();
            Assert.Null(ctrl.CurChoose);
            Run(0.05f);
            // Clearing destroys the entities, which Unity then compares equal to null after a
            // frame.
            Assert.True(items[0] == null);
        }

        [Fact]
        public void MultipleControllerTogglesUpToItsMaximum()
        {
            var root = new GameObject("multi");
            var items = Entities(root);
            var ctrl = root.AddComponent<ChooseMultipleController>();
            // The maximum count is private, so it is set by reflection and RefreshChoose then
            // picks up the entities.
            typeof(ChooseMultipleController).GetField("_chooseMaxCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ctrl, 2);
            ctrl.RefreshChoose();
            var invalid = new List<ChooseEntity>();
            ctrl.OnClickInvalidChooseEntity += invalid.Add;
            Click(items[0]);
            Click(items[1]);
            Click(items[2]);
            // The third click goes over the maximum of 2, so it is reported as invalid and nothing
            // is selected.
            Assert.Equal(new[] { items[2] }, invalid);
            Assert.Equal(new[] { true, true, false }, Shown(items));
            // Clicking a selected entity deselects it, which frees room for items[2].
            Click(items[0]);
            Click(items[2]);
            Assert.Equal(new[] { items[1], items[2] }, ctrl.CurChooseList);

            // With single choose, a click replaces the whole selection, and with cancel allowed, a
            // second click on the same entity clears it.
            ctrl.IsSingleChoose = ctrl.IsCanCancelSelect = true;
            Click(items[0]);
            Assert.Equal(new[] { true, false, false }, Shown(items));
            Click(items[0]);
            Assert.Equal(0, ctrl.ChooseSelectCount);
            ctrl.OnSelect += _ => { };
            // Index 7 is outside the three entities, so ActiveChoose returns null.
            Assert.Null(ctrl.ActiveChoose(7));
            ctrl.IsReadonlyHandler = true;
            Click(items[1]);
            Assert.Equal(0, ctrl.ChooseSelectCount);
        }
    }
}
