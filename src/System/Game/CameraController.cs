/*
 * Switches among the Cinemachine camera nodes found under this object in response to UI events.
 * RefreshChoose gathers every CameraNode child, hands them all to the base chooser, and splits
 * them into game cameras and the rest. Init refreshes, hooks the base selection callback so that
 * _curCamera follows the active node, and binds the next, shake and change events. OnDestroy
 * unbinds those events. Shake and next both act on _curCamera, which stays null until the first
 * selection.
 */
using System.Collections.Generic;
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using UnityEngine;
using UnityEngine.Serialization;

namespace System.Game
{
    public class CameraController : ChooseController
    {
        private List<CameraNode> _gameCameras;

        private List<CameraNode> _obCameras;

        private CameraNode _curCamera;

        public void Init()
        {
            RefreshChoose();
            OnSelect = OnSelectCamera;
            SingletonBase<IC_UIEventManager, EventManager>.Instance.BindEvent(EventCode.GAME_CAMERA_NEXT, CameraNext);
            SingletonBase<IC_UIEventManager, EventManager>.Instance.BindEvent(EventCode.GAME_CAMERA_SHAKE, CameraShake);
            SingletonBase<IC_UIEventManager, EventManager>.Instance.BindEvent(EventCode.GAME_CAMERA_CHANEG,
                CameraChangeType);
        }

        private void OnSelectCamera(ChooseEntity obj)
        {
            _curCamera = (CameraNode)obj;
        }

        private void CameraChangeType(EventArg obj)
        {
            var pos = obj.GetValue<int>(0);
            // Positions at or beyond the chooser's count are ignored; no lower bound is checked
            // here.
            if (pos < ChooseDict.Count)
            {
                ActiveChoose(pos);
            }
        }

        private void CameraShake(EventArg obj)
        {
            // The event arguments, in order, are fade-in time, hold time, fade-out time and
            // amplitude.
            float inTime = obj.GetValue<float>(0);
            float time = obj.GetValue<float>(1);
            float outTime = obj.GetValue<float>(2);
            float scale = obj.GetValue<float>(3);
            _curCamera?.SetShake(inTime, time, outTime, scale);
        }

        private void CameraNext(EventArg obj)
        {
            // Wraps to index 0 past the last game camera. Example: with 3 game cameras and current
            // index 2, temp is 3, which wraps to 0. The bound counts only game cameras, while the
            // index comes from the whole chooser.
            int temp = _curCamera.ChooseIndex + 1;
            ActiveChoose(temp >= _gameCameras.Count ? 0 : temp);
        }

        public override void RefreshChoose()
        {
            _gameCameras = new List<CameraNode>();
            _obCameras = new List<CameraNode>();
            List<CameraNode> cameraNodes = new List<CameraNode>(GetComponentsInChildren<CameraNode>());
            // The base chooser receives every node of either type, so selection indices cover both
            // lists.
            RefreshChoose(cameraNodes);
            foreach (var cameraNode in cameraNodes)
            {
                // Any type other than Game goes into _obCameras.
                if (cameraNode.CameraType == CameraType.Game)
                {
                    _gameCameras.Add(cameraNode);
                }
                else
                {
                    _obCameras.Add(cameraNode);
                }
            }
        }

        private void OnDestroy()
        {
            SingletonBase<IC_UIEventManager, EventManager>.Instance.UnBindEvent(EventCode.GAME_CAMERA_NEXT, CameraNext);
            SingletonBase<IC_UIEventManager, EventManager>.Instance.UnBindEvent(EventCode.GAME_CAMERA_SHAKE, CameraShake);
            SingletonBase<IC_UIEventManager, EventManager>.Instance.UnBindEvent(EventCode.GAME_CAMERA_CHANEG,
                CameraChangeType);
        }
    }
}
