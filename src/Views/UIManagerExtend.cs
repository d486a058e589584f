/*
 * Extension methods on IC_Controller that open the loading panel, the common tip panel and the
 * prop tip panel by view name. The tip helpers open through UIManager.Instance and do not use the
 * controller argument; the loading helpers do use the controller.
 */
using System;
using Framework.Asset;
using Framework.UI;
using IcecreamView;
using UnityEngine;
using UnityEngine.Events;
using Framework.Utils.SingletonTemplate;
using UnityEngine.UI;

namespace Views
{
public static class UIManagerExtend
{
    public static void OpenLoading(this IC_Controller controller, Action confirmAction, int gameType)
    {
        // gameType is wrapped as the view data, and confirmAction is passed to OpenView
        // separately.
        controller.OpenView("LoadingPanel", confirmAction, new IC_ViewData(gameType));
    }

    public static void CloseLoading(this IC_Controller controller, Action confirmAction)
    {
        controller.CloseView("LoadingPanel", confirmAction);
    }

    public static void OpenTip(this IC_Controller controller, string text, Action confirmAction)
    {
        // This overload supplies a fixed title and no image.
        UIManager.Instance.OpenView("CommonTipPanel", new IC_ViewData("提示", text, null, confirmAction));
    }

    public static void OpenTip(this IC_Controller controller, string title, string text, Action confirmAction)
    {
        UIManager.Instance.OpenView("CommonTipPanel", new IC_ViewData(title, text, null, confirmAction));
    }
    
    public static void OpenImageTip(this IC_Controller controller, string title, string text, string spriteName, Action confirmAction)
    {
        // The Texture2D is loaded from Texture/Tip/ plus spriteName. Each call creates a new
        // Sprite that covers the whole texture, with its pivot at the bottom-left corner.
        var iconTex = MgrBase<AssetManager>.Instance.LoadAlwaysAsset<Texture2D>("Texture/Tip/" + spriteName);
        var sprite = Sprite.Create(iconTex, new Rect(0, 0, iconTex.width, iconTex.height), Vector2.zero);
        UIManager.Instance.OpenView("CommonTipPanel", new IC_ViewData(title, text, sprite, confirmAction));
    }

    public static void OpenTip(this IC_Controller controller, string title, string text, Action confirmAction, Action cancelAction)
    {
        // With two actions, cancelAction is passed before confirmAction in the view data, the
        // reverse of the parameter order.
        UIManager.Instance.OpenView("CommonTipPanel", new IC_ViewData(title, text, null, cancelAction, confirmAction));
    }
    
    public static void OpenImageTip(this IC_Controller controller, string title, string text, string spriteName, Action confirmAction, Action cancelAction)
    {
        var iconTex = MgrBase<AssetManager>.Instance.LoadAlwaysAsset<Texture2D>("Texture/Tip/" + spriteName);
        var sprite = Sprite.Create(iconTex, new Rect(0, 0, iconTex.width, iconTex.height), Vector2.zero);
        UIManager.Instance.OpenView("CommonTipPanel", new IC_ViewData(title, text, sprite, cancelAction, confirmAction));
    }
    
    public static void OpenPropTip(this IC_Controller controller, string text)
    {
        // The panel is opened only if it is not already open. The text then reaches it through the
        // OpenPropTip event, so repeated calls reuse one panel.
        if (!UIManager.Instance.IsOpenedView("PropTipPanel"))
        {
            UIManager.Instance.OpenView("PropTipPanel");
        }
        EventManager.Instance.SendEvent(UIEventId.OpenPropTip, text);
    }
    
    public static void OpenProp2Tip(this IC_Controller controller, string text)
    {
        if (!UIManager.Instance.IsOpenedView("PropTipPanel"))
        {
            UIManager.Instance.OpenView("PropTipPanel");
        }
        // Differs from OpenPropTip only in the event ID it sends.
        EventManager.Instance.SendEvent(UIEventId.OpenPropTip2, text);
    }

    public static void AddListener(this Button.ButtonClickedEvent onClick, UnityAction call, SeAudio soundEffect)
    {
        onClick.AddListener(call);
    }
}
}
