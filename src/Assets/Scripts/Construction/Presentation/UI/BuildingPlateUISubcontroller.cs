/*
 * Fills the default interaction prompt panel for building plates. Initialize caches the building
 * plate interaction definition, the scene's interaction manager and three text fields found by
 * name on the UI element. Setup, which needs those cached values, writes the plate's name, the
 * bound input string and the definition's action text. Any interactable that is not a building
 * plate leaves the panel unchanged.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Interaction.Presentation;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;

namespace ElleLia.VF.Settlement.Presentation
{
    public class BuildingPlateUISubcontroller : IInteractionSubcontroller
    {
        private IInteractionSceneManager _interactionSceneManager;
        private InteractionDefinitionSO _interactionDefinition;

        private TextMeshProUGUI _objName;
        private TextMeshProUGUI _inputText;
        private TextMeshProUGUI _interactionText;

        public uint InteractionUIPanelIndex => (uint)VF_InteractionUIPanelIndexes.Default;
        public uint InteractionDefinitionID => (uint)VF_InteractionsIDs.InteractionBuildingPlateID;

        public void Initialize(UiElement p_uiElement, ISceneContainer p_container)
        {
            var interactionsDatabase = p_container.Project.Databases.GetElement<InteractionsDatabaseSO>();
            
            _interactionDefinition = interactionsDatabase.GetElementByID(InteractionDefinitionID);
            _interactionSceneManager = p_container.GetElement<IInteractionSceneManager>();
            
            // These lookup names must match the references set up on the panel's UiElement.
            _objName = p_uiElement.GetReference<TextMeshProUGUI>("Object Name");
            _inputText = p_uiElement.GetReference<TextMeshProUGUI>("Input Text");
            _interactionText = p_uiElement.GetReference<TextMeshProUGUI>("Action Text");
        }

        public void Setup(IInteractableObjectManager p_interactable, RaycastHit p_raycastHit)
        {
            // A non-plate interactable returns early, so the panel keeps whatever text it showed
            // before.
            if (p_interactable is not IBuildingPlateObjectManager buildingPlate)
                return;

            _objName.text = buildingPlate.InteractableName;
            _inputText.text = _interactionSceneManager.GetInputBindingString(_interactionDefinition.Input);
            // Building plates have only one state, so the first action text of the definition is
            // always shown.
            _interactionText.text = _interactionDefinition.GetInteractionText(0);        
        }

        /// <summary>
        /// Nothing is cached or subscribed per setup, so there is nothing to undo here.
        /// </summary>
        public void Disable()
        { }
    }
}
