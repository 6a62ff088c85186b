/*
 * Contract for an interactable, detectable door that exposes its config asset, its interaction
 * object and whether it is open, and raises an event when interacted with.
 */
using System;
using ElleLia.Core.Detection.Data;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Construction.Logic
{
    public interface IDoorInteractable : IInteractableObjectManager, IDetectable
    {
        event Action OnDoorInteraction;

        DoorInteractableConfigSO Config { get; }

        DoorInteraction Interaction { get; }
        
        bool IsOpened { get; }
    }
}
