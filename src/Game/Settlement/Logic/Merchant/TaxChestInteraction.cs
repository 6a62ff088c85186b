/*
 * Carries the data for one tax chest interaction. Beyond the instigator and interactable held by
 * the base interaction, it stores the instigator's equipment manager, its position and the raycast
 * hit behind the interaction, all fixed at construction.
 */
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Inventory.Equipment.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public class TaxChestInteraction : ElleLia.VF.Interaction.Logic.Interaction
    {
        public readonly IEquipmentObjectManager InstigatorEq;
        public readonly Core.Animator.Logic.IAnimatorObjectManager InstigatorAnimator;
        public readonly UnityEngine.Vector3 InstigatorPos;
        public readonly UnityEngine.RaycastHit RaycastHit;

        public bool NeededSkipAnimation;

        public TaxChestInteraction(IInteractionObjectManager p_instigator,
                                   IInteractableObjectManager p_interactable,
                                   IEquipmentObjectManager p_eq,
                                   UnityEngine.Vector3 p_instigatorPos,
                                   UnityEngine.RaycastHit p_raycastHit) : base(p_instigator, p_interactable)
        {
            InstigatorEq = p_eq;
            InstigatorPos = p_instigatorPos;
            RaycastHit = p_raycastHit;
            // Unlike the other fields, the animator is not passed in; it is looked up from the
            // instigator's own container.
            InstigatorAnimator = p_instigator.Container.GetElement<Core.Animator.Logic.IAnimatorObjectManager>(false);
        }
    }
}
