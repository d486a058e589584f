using Framework.Utils.SingletonTemplate;
using IcecreamView;
using UnityEngine;

namespace Framework.UI
{
    /// <summary>
    /// Controller bound to the scene's "CanvasGroup" object; OnInit fails if that object is absent.
    /// </summary>
    public class UIManager : SingletonBase<IC_Controller,UIManager>
    {
        protected override void OnInit()
        {
            var node = GameObject.Find("CanvasGroup").transform.GetComponentsInChildren<CanvasNode>();
            // No view config is passed; panels come only from the CanvasNode children found here.
            _instance.Init(null, node);
        }
    }
}
