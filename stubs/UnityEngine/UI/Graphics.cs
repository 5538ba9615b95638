// Stand-in for Unity UI graphics (Graphic, Image, Text): values only, no rendering.

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        internal Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Graphic
    {
        internal Sprite m_Sprite;

        protected Image() { }

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : Graphic
    {
        internal string m_Text = "";
        internal float m_LineSpacing = 1f;

        protected Text() { }

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public float lineSpacing { get => m_LineSpacing; set => m_LineSpacing = value; }
    }
}
