// Stand-in for the UnityEngine serialization and inspector attributes (Unity engine, not available outside Unity).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute;

    /// <summary>
    /// Takes no height here; Unity's SpaceAttribute also accepts a height in pixels.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    /// <summary>
    /// Takes one type; Unity's version also accepts two or three.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent(Type p_requiredComponent) : Attribute
    {
        public readonly Type m_Type0 = p_requiredComponent;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute(float p_min, float p_max) : Attribute
    {
        public readonly float min = p_min;
        public readonly float max = p_max;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MinAttribute(float p_min) : Attribute
    {
        public readonly float min = p_min;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute(string p_header) : Attribute
    {
        public readonly string header = p_header;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute(string p_tooltip) : Attribute
    {
        public readonly string tooltip = p_tooltip;
    }
}
