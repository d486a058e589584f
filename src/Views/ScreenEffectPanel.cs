/*
 * Panel whose open and close handlers are both empty, so it shows no data of its own.
 */
using Framework.Utils.UITools;
using IcecreamView;
using MintAnimation.Runtime.Components;
using UnityEngine;

namespace Views {
public class ScreenEffectPanel : IC_AbstractModule {
    public override void OnOpenView(IC_ViewData parameters) {
    }

    public override void OnCloseView() { }
}
}
