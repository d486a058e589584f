// Stand-in for Unity UI's Graphic and MaskableGraphic: colour, material and raycast target; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get => m_Color;
            // This only stores the colour. Unity's Graphic also marks its vertices dirty when the
            // colour changes, so the graphic is redrawn.
            set => m_Color = value;
        }

        public virtual Material material
        {
            get => m_Material != null ? m_Material : defaultMaterial;
            set => m_Material = value;
        }

        public static Material defaultGraphicMaterial { get; } = new Material(Shader.Find("UI/Default"));

        public virtual Material defaultMaterial => defaultGraphicMaterial;

        public bool raycastTarget
        {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }

        public RectTransform rectTransform => (RectTransform)transform;

        public virtual void SetNativeSize()
        {
        }

    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
