/*
 * One running interaction started by an instigator, with start and finish events. Finishing is
 * latched, so OnFinishInteraction fires at most once however often FinishInteraction is called.
 */
using System;

namespace ElleLia.VF.Interaction.Logic
{
    public class Interaction
    {
        private bool _isFinished;

        public IInteractionObjectManager Instigator { get; }

        public event Action OnStartInteraction;
        public event Action OnFinishInteraction;

        public Interaction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable)
        {
            Instigator = p_instigator;
        }

        public void StartInteraction()
        {
            OnStartInteraction?.Invoke();
        }

        public void FinishInteraction()
        {
            if (_isFinished)
            {
                return;
            }

            _isFinished = true;
            OnFinishInteraction?.Invoke();
        }
    }
}
