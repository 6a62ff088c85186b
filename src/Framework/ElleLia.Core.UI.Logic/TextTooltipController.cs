/*
 * A tooltip controller subtype that adds nothing beyond the base constructor's references.
 */
using ElleLia.Core.UI.Data;

namespace ElleLia.Core.UI.Logic
{
    public class TextTooltipController : TooltipController
    {
        public TextTooltipController(TooltipReferences p_references) : base(p_references)
        {
        }
    }
}
