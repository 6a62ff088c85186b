/*
 * Contract for an interactable target. InteractionPlayerManager calls TryCreateInteraction with
 * itself and the hit, and calls AssignToInteraction only after that succeeds.
 */
using System;
using ElleLia.VF.Interaction.Data;
using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    public interface IInteractableObjectManager
    {
        string InteractableName { get; }
        bool CanBeSelected { get; }
        InteractionDefinitionSO InteractionDefinition { get; }

        event Action OnInteractableUpdate;

        bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction p_interaction);

        void AssignToInteraction();
    }
}
