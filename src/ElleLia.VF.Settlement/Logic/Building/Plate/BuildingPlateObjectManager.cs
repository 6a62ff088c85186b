/*
 * Makes a building plate an interactable for the player. The interaction definition comes from the
 * project's interactions database at construction, and the name is resolved from a localized
 * string on every read. The building the plate belongs to is supplied through OnGetBuilding. Only
 * one plate interaction runs at a time: creating one blocks selection, AssignToInteraction hooks
 * its finish event, and finishing clears it so the plate can be selected again.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.Helpers;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using System;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Logic
{
    public class BuildingPlateObjectManager : LogicManager<IObjectContainer>, IBuildingPlateObjectManager
    {
        private readonly LocalizedString _interactableName;

        private BuildingPlateInteraction _plateInteraction;

        public Transform DetectableTransform => Container.GameObject.transform;
        public string InteractableName => _interactableName.GetLocalizedString();
        public event BoolDelegate OnCanInteract;
        public bool CanBeSelected
        {
            get
            {
                if (_plateInteraction != null) return false;
                // With no interaction running, selection is allowed when OnCanInteract has no
                // subscribers. Otherwise the result of InvokeAllMembers over its subscribers
                // decides.
                return OnCanInteract?.InvokeAllMembers() ?? true;
            }
        }
        public InteractionDefinitionSO InteractionDefinition { get; }
        public BuildingPlateInteraction PlateInteraction => _plateInteraction;

        public event Func<IConstructionImplementer> OnGetBuilding;
        public event Action OnInteractableUpdate;

        public BuildingPlateObjectManager(IObjectContainer p_container, LocalizedString p_interactableName) : base(p_container)
        {
            _interactableName = p_interactableName;
            var interactionsDatabase = base.Container.Scene.Project.Databases.GetElement<InteractionsDatabaseSO>(true);
            InteractionDefinition = interactionsDatabase.GetElementByID((uint)VF_InteractionsIDs.InteractionBuildingPlateID, throwErrorWhenMissing: true);
        }

        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            p_interaction = null;
            // Only instigators whose object is tagged Player can interact, and only while some
            // building is supplied through OnGetBuilding.
            if (!p_instigator.Container.GameObject.CompareTag("Player"))
                return false;

            var construction = GetBuilding<IConstructionImplementer>();
            if (construction == null)
                return false;

            _plateInteraction = new BuildingPlateInteraction(p_instigator, this);
            p_interaction = _plateInteraction;
            return true;
        }

        public T GetBuilding<T>() where T : class, IConstructionImplementer
        {
            // Null when nothing supplies a building or when the supplied building does not
            // implement T.
            return OnGetBuilding?.Invoke() as T;
        }

        public void AssignToInteraction()
        {
            // Must follow a successful TryCreateInteraction, because _plateInteraction is null
            // otherwise.
            _plateInteraction.OnFinishInteraction += FinishInteractionHandler;
        }

        private void FinishInteractionHandler()
        {
            _plateInteraction = null;
        }
    }
}
