// Stand-in for Unity UI selectables (Selectable, Button, Slider, ColorBlock): values and click events, no rendering.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's ColorBlock also has pressed and selected colours, a colour multiplier and a fade
    /// duration. This stub keeps only these three colours.
    /// </summary>
    public struct ColorBlock
    {
        Color m_NormalColor;
        Color m_HighlightedColor;
        Color m_DisabledColor;

        public Color normalColor { get => m_NormalColor; set => m_NormalColor = value; }
        public Color highlightedColor { get => m_HighlightedColor; set => m_HighlightedColor = value; }
        public Color disabledColor { get => m_DisabledColor; set => m_DisabledColor = value; }

        internal static ColorBlock Default => new ColorBlock
        {
            m_NormalColor = new Color(1f, 1f, 1f, 1f),
            m_HighlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            m_DisabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f)
        };
    }

    public class Selectable : MonoBehaviour
    {
        internal bool m_Interactable = true;
        internal ColorBlock m_Colors = ColorBlock.Default;

        protected Selectable() { }

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        internal ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected Button() { }

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Slider : Selectable
    {
        internal float m_MinValue = 0f;
        internal float m_MaxValue = 1f;
        internal bool m_WholeNumbers;
        internal float m_Value;

        protected Slider() { }

        // Clamped to [m_MinValue, m_MaxValue] and rounded when m_WholeNumbers, as Unity's slider does.
        public float value
        {
            get => m_WholeNumbers ? (float)System.Math.Round(m_Value) : m_Value;
            // Unity's slider raises onValueChanged when the value changes. This stub has no such
            // event and only stores the value.
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                m_Value = m_WholeNumbers ? (float)System.Math.Round(v) : v;
            }
        }
    }
}
