/*
 * Logic manager that turns an extraction plate into an interactable. At construction it looks up
 * its interaction definition by a fixed ID in the project's interactions database. Its name comes
 * from the plate data, and Enable and Disable toggle whether it can be selected. The plate does
 * not store its building; GetExtractionBuilding asks whoever subscribed to
 * OnGetExtractionBuilding.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Settlement.Data;
using System;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    internal class ExtractionPlateObjectManager : LogicManager<IObjectContainer>, IExtractionPlateObjectManager
    {
        private readonly ExtractionPlateObjectData _data;
        private Interaction.Logic.Interaction _interaction;

        public event Func<IGatheringBuildingManager> OnGetExtractionBuilding;
        public event Action OnInteractableUpdate;

        public InteractionDefinitionSO InteractionDefinition { get; set; }
        public Transform DetectableTransform => Container.GameObject.transform;
        public string InteractableName => _data.Name;
        /// <summary>
        /// Starts false, so the plate cannot be selected until Enable is called.
        /// </summary>
        public bool CanBeSelected { get; private set; }
        public ExtractionPlateObjectData Data => _data;

        public ExtractionPlateObjectManager(IObjectContainer p_container, ExtractionPlateObjectData p_data) : base(p_container)
        {
            _data = p_data;
            SetupInteractionDefinition();
        }

        public void Enable()
        {
            CanBeSelected = true;
        }

        public void Disable()
        {
            CanBeSelected = false;
        }

        public IGatheringBuildingManager GetExtractionBuilding()
        {
            // Returns null when nothing is subscribed. With several subscribers, only the last
            // one's result comes back, as with any multicast delegate.
            return OnGetExtractionBuilding?.Invoke();
        }

        public void AssignToInteraction()
        {

        }

        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            // Each call builds a new interaction that replaces the one held in _interaction, and
            // the method always returns true without checking the instigator or the hit data.
            _interaction = new PlateInteraction(p_instigator, this);
            p_interaction = _interaction;
            return true;
        }

        private void SetupInteractionDefinition()
        {
            var interactionsDatabase = Container.Scene.Project.Databases.GetElement<InteractionsDatabaseSO>(true);
            InteractionDefinition = interactionsDatabase.GetElementByID(458784, throwErrorWhenMissing: true);
        }
    }
}
