// Stand-in for Unity UI's Text: holds its string; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }
}
