/*
 * Sets up a separate view controller for system panels: OnInit loads a canvas prefab and a view
 * config from Resources, instantiates the canvas and passes both to the controller, while
 * ReleaseSystem disposes the controller and clears the references.
 */
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.UI.SystemUI.Script
{
    public class SystemUIMgr : SingletonBase<IC_Controller, SystemUIMgr>
    {
        static CanvasNode canvasNode;

        private const string ViewConfigName = "SystemViews/ViewConfig";
        private const string ViewRoot = "SystemViews/_SystemCanvas";

        public const string GameAdvicePanel = "GameAdvicePanel";

        protected override void OnInit()
        {
            canvasNode = Resources.Load<CanvasNode>(ViewRoot);
            CanvasNode system = Object.Instantiate(canvasNode);
            _instance.Init(Resources.Load<IC_Resource_ViewConfig>(ViewConfigName), new List<CanvasNode>() { system });
        }

        public static void ReleaseSystem()
        {
            canvasNode = null;
            Instance.Dispose();
            _instance = null;
            _baseObject = null;
            // Unloading runs after the references are cleared, so the prefab held in canvasNode is
            // no longer referenced from here.
            Resources.UnloadUnusedAssets();
        }
    }
}
