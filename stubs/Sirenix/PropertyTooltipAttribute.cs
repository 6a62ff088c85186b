// Stand-in for Sirenix.OdinInspector.PropertyTooltipAttribute (Odin Inspector, not available outside Unity).
using System;

namespace Sirenix.OdinInspector
{
    public class PropertyTooltipAttribute : Attribute
    {
        public PropertyTooltipAttribute(string p_tooltip)
        {
            Tooltip = p_tooltip;
        }

        public string Tooltip { get; }
    }
}
