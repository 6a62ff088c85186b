/*
 * Serializable set of Wwise sound events for the well board's buttons.
 */
using System;
using AK.Wwise;

namespace ElleLia.VF.Settlement.Presentation
{
    [Serializable]
    public class WellBoardUISFXCollection
    {
        public Event ToggleListButtonSFX;
        public Event WorkerButtonSFX;
	}
}
