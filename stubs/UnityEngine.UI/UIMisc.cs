// Stand-in for Unity UI's Mask and GraphicRaycaster: plain components.
namespace UnityEngine.UI
{
    public class Mask : EventSystems.UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }

    public class GraphicRaycaster : EventSystems.UIBehaviour
    {
    }
}
