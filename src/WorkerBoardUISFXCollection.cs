/*
 * Serializable set of Wwise events for worker board button sounds, assigned in the inspector.
 */
using System;
using AK.Wwise;
using UnityEngine;

namespace ElleLia.VF.Settlement.Presentation
{
    [Serializable]
    public class WorkerBoardUISFXCollection
    {
        public AK.Wwise.Event ToggleListButtonSFX;
        public AK.Wwise.Event SelectButtonSFX;
        public AK.Wwise.Event CancelButtonSFX;
        public AK.Wwise.Event WorkerButtonSFX;
        public AK.Wwise.Event TabButtonSFX;
    }
}
