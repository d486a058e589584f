// Stand-in for Unity UI's GraphicRaycaster: the raycast targets under a screen point.
namespace UnityEngine.UI
{
    public class GraphicRaycaster : EventSystems.UIBehaviour
    {
        /// <summary>The raycast targets of this canvas under the pointer, the one drawn last first.</summary>
        public void Raycast(EventSystems.PointerEventData eventData, System.Collections.Generic.List<EventSystems.RaycastResult> resultAppendList)
        {
            var cam = GetComponent<Canvas>()?.worldCamera;
            var graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                var g = graphics[i];
                if (g.raycastTarget && g.isActiveAndEnabled && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam))
                    resultAppendList.Add(new EventSystems.RaycastResult());
            }
        }
    }
}
