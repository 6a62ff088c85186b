/*
 * Player-side interaction contract. Select stores a candidate target and hit, and Interact tries
 * to turn that target into an Interaction. Interact is gated by the CanInteract handlers and
 * returns whether it succeeded.
 */
using System;
using ElleLia.Helpers;
using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    public interface IInteractionPlayerManager : IInteractionObjectManager
    {
        event Action<IInteractableObjectManager, RaycastHit> OnStartInteraction;
        event BoolDelegate CanInteract;

        Interaction CurrentInteraction { get; }
        IInteractableObjectManager Selected { get; }
        RaycastHit SelectedHit { get; }
        int CommandIndex { get; }

        void Select(IInteractableObjectManager p_interactable, RaycastHit p_hit = default);

        bool Interact(int p_commandIndex = 0);
    }
}
