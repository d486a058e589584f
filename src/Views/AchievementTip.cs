/*
 * UI view module with empty open and close handlers, so showing it changes nothing.
 */
using Cysharp.Threading.Tasks;
using IcecreamView;
using UnityEngine;
using UnityEngine.UI;

namespace Views
{
public class AchievementTip : IC_AbstractModule
{
    public override void OnOpenView(IC_ViewData parameters)
    {
    }

    public override void OnCloseView()
    {
    }
}
}
