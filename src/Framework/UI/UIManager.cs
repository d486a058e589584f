using Framework.Utils.SingletonTemplate;
using IcecreamView;
using System.Loader;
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
            // Views are the prefabs in Assets/GameRes/View, created under the CanvasNode found here.
            _instance.Init(new IC_AddressableConfig(), node);
        }
    }
}
