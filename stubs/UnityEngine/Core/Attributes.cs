// Stand-in for Unity's inspector attributes (markers only); no rendering, physics or sound.
using System;

namespace UnityEngine
{
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        internal readonly string m_Tooltip;
        public TooltipAttribute(string tooltip) { m_Tooltip = tooltip; }
    }

    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        internal readonly float m_Min, m_Max;
        public RangeAttribute(float min, float max) { m_Min = min; m_Max = max; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        internal readonly string m_Header;
        public HeaderAttribute(string header) { m_Header = header; }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        internal readonly float m_Height;
        public SpaceAttribute() { m_Height = 8f; }
        public SpaceAttribute(float height) { m_Height = height; }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
