/*
 * Shows and hides a tooltip object held in a references bundle. Showing first moves the tooltip to
 * the current mouse position and then activates it.
 */
using ElleLia.Core.UI.Data;
using UnityEngine;
using UnityEngine.InputSystem;

namespace ElleLia.Core.UI.Logic
{
    public class TooltipController
    {
        public TooltipReferences TooltipReferences { get; }

        public TooltipController(TooltipReferences p_references)
        {
            TooltipReferences = p_references;
        }

        public void ShowTooltipAndSnapToMouse()
        {
            Vector2 mousePosition = Mouse.current.position.ReadValue();
            // Mouse coordinates are in screen pixels and are written directly as the position,
            // with z set to zero.
            TooltipReferences.Transform.position = new Vector3(mousePosition.x, mousePosition.y, 0f);
            TooltipReferences.gameObject.SetActive(true);
        }

        public void HideTooltip()
        {
            TooltipReferences.gameObject.SetActive(false);
        }
    }
}
