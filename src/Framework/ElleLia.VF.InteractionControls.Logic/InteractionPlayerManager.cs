/*
 * Player-side selection and interaction flow. Select records a raw target and hit, and Selected
 * exposes that target only while no interaction runs and the target reports CanBeSelected.
 * Interact checks the selection, the CanInteract handlers and the target's TryCreateInteraction in
 * turn. On success it holds the result as CurrentInteraction until that interaction finishes.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;

namespace ElleLia.VF.InteractionControls.Logic
{
    public class InteractionPlayerManager : LogicManager<IObjectContainer>, IInteractionPlayerManager
    {
        private IInteractableObjectManager _target;

        public event Action<IInteractableObjectManager, RaycastHit> OnStartInteraction;
        public event BoolDelegate CanInteract;

        public Interaction.Logic.Interaction CurrentInteraction { get; private set; }
        public RaycastHit SelectedHit { get; private set; }
        public int CommandIndex { get; private set; }

        /// <summary>
        /// This is re-evaluated on every read. A target that stops being selectable, or an
        /// interaction that starts, hides the target without another Select call.
        /// </summary>
        public IInteractableObjectManager Selected =>
            CurrentInteraction == null && _target != null && _target.CanBeSelected ? _target : null;

        public InteractionPlayerManager(IObjectContainer p_container) : base(p_container)
        {
        }

        public void Select(IInteractableObjectManager p_interactable, RaycastHit p_hit = default)
        {
            _target = p_interactable;
            SelectedHit = p_hit;
        }

        public bool Interact(int p_commandIndex = 0)
        {
            IInteractableObjectManager interactable = Selected;
            if (interactable == null)
            {
                return false;
            }

            // Set before CanInteract runs so that handlers can read the requested command index.
            CommandIndex = p_commandIndex;
            if (!CanInteract.InvokeAllMembers())
            {
                return false;
            }

            // A true result with a null interaction is treated as a failure.
            if (!interactable.TryCreateInteraction(this, SelectedHit, out Interaction.Logic.Interaction interaction) || interaction == null)
            {
                return false;
            }

            interactable.AssignToInteraction();
            CurrentInteraction = interaction;
            // Clears CurrentInteraction only if it still holds this interaction, so a late finish
            // of an older interaction cannot wipe a newer one.
            interaction.OnFinishInteraction += () =>
            {
                if (CurrentInteraction == interaction)
                {
                    CurrentInteraction = null;
                }
            };

            // Listeners hear about the interaction before StartInteraction raises its own start
            // event.
            OnStartInteraction?.Invoke(interactable, SelectedHit);
            interaction.StartInteraction();
            return true;
        }
    }
}
