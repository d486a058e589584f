/*
 * Static helpers for UGUI work: two tests for whether the pointer is over UI, and conversions
 * between screen, world and canvas-local points. The Canvas on UIManager's base root is cached in
 * a static field, so UIManager must be usable when UIKit's statics are initialized. Only the
 * screen-position test uses that canvas.
 */
using Framework.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
    public static class UIKit
    {
        /// <summary>
        /// Only this canvas's GraphicRaycaster is queried, so UI on other canvases is not seen by
        /// IsPointerOverUI(Vector2).
        /// </summary>
        private static Canvas canvas = UIManager.Instance.BaseRoot.GetComponent<Canvas>();
        /// <summary>
        /// 点击的位置是否是UI,只会判断有射线的UI
        /// </summary>
        /// <returns></returns>
        public static bool IsPointerOverUI()
        {
            // Precondition: at least one touch is active, because the touch at index 0 supplies
            // the pointer id that is checked.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(
            UnityEngine.Input.GetTouch(0).fingerId))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 点击的位置是否是UI,只会判断有射线的UI
        /// </summary>
        /// <param name="screenPosition">屏幕点</param>
        /// <returns></returns>
        public static bool IsPointerOverUI(Vector2 screenPosition)
        {

            // The event data and the result list are built on each call. Any hit on this canvas
            // counts as being over UI.
            var pointerEventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            pointerEventData.position = screenPosition;
            //实例化一个返回类型
            List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
            //获得GraphicRaycaster组件
            GraphicRaycaster graphicRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();

            //使用GraphicRaycaster组件的Raycast返回数据到数组列表中,这个GraphicRaycaster组件必须拥有
            graphicRaycaster.Raycast(pointerEventData, results);
            //判断数组列表的大小
            if (results.Count > 0)
            {

                return true;
            }
            return false;
        }
        /// <summary>
        /// 屏幕坐标转UGUI的Canvas坐标
        /// </summary>
        /// <param name="uiCamera">UI的摄像机，若为Canvas的渲染模式是Overlay则为null</param>
        /// <param name="parentRT">UI父节点</param>
        /// <param name="screenPoint">屏幕坐标</param>
        /// <returns>UI坐标</returns>
        public static Vector2 ScreenPointToUILocalPoint(Camera uiCamera, RectTransform parentRT, Vector2 screenPoint)
        {
            // The local point is measured from parentRT's pivot. On an Overlay canvas, a
            // full-screen parent pivoted at its centre maps the screen centre to (0, 0).
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRT, screenPoint, uiCamera, out Vector2 localPoint);
            return localPoint;
        }

        /// <summary>
        /// UGUI Canvas坐标转屏幕坐标
        /// </summary>
        /// <param name="worldPoint">UGUI位置</param>
        /// <param name="camera">相机</param>
        /// <returns>屏幕位置</returns>
        public static Vector2 WorldPointToScreenPoint(Vector3 worldPoint, Camera camera)
        {
            // The z of the screen point, which is the depth from the camera, is dropped by the
            // conversion to Vector2.
            return camera.WorldToScreenPoint(worldPoint);
        }

        /// <summary>
        /// 屏幕坐标系转世界坐标系
        /// </summary>
        /// <param name="camera">相机</param>
        /// <param name="screenPoint">屏幕坐标</param>
        /// <param name="planeZ">z轴位置</param>
        /// <returns>世界坐标</returns>
        public static Vector3 ScreenPointToWorldPoint(Camera camera, Vector2 screenPoint, float planeZ)
        {
            // ScreenToWorldPoint reads planeZ as a distance from the camera, not as a world z.
            // With a perspective camera, 0 returns the camera's position.
            Vector3 screenPosition = new Vector3(screenPoint.x, screenPoint.y, planeZ);
            return camera.ScreenToWorldPoint(screenPosition);
        }

        /// <summary>
        /// UI像素坐标到屏幕坐标系
        /// </summary>
        /// <param name="worldPoint">ui坐标</param>
        /// <param name="camera">主相机</param>
        /// <returns>屏幕像素坐标</returns>
        public static Vector2 UiPointToScreenPoint(Vector3 worldPoint, Camera camera)
        {
            // Unlike WorldPointToScreenPoint, RectTransformUtility accepts a null camera for
            // Overlay canvases.
            return RectTransformUtility.WorldToScreenPoint(camera, worldPoint);
        }
    }
}
