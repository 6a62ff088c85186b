/*
 * Fills the default interaction prompt for one fixed interaction definition with the looked-at
 * object's name, the key binding text and the definition's action text. Initialize must run before
 * Setup. It resolves the definition from the project's interactions database, takes the
 * interaction scene manager from the scene container and caches three text fields found by name on
 * the UI element. Setup then rewrites all three texts for each interactable shown, and Disable
 * does nothing.
 */
#region Usings

using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Interaction.Presentation;
using ElleLia.VF.Items.Inventory;
using ElleLia.VF.UI;
using TMPro;
using UnityEngine;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
    public class ExtractionBoardUISubcontroller : IInteractionSubcontroller
    {
        #region Fields

        private TextMeshProUGUI _objectName;
        private TextMeshProUGUI _inputText;
        private TextMeshProUGUI _actionText;
        private IInteractionSceneManager _interactionSceneManager;
        private InteractionDefinitionSO _interactionDefinition;

        #endregion

        #region Properties

        public uint InteractionUIPanelIndex => (uint)VF_InteractionUIPanelIndexes.Default;
        /// <summary>
        /// Fixed ID that Initialize looks up in the interactions database; changing it changes
        /// which input and action text Setup shows.
        /// </summary>
        public uint InteractionDefinitionID => 458784;

        #endregion

        #region Public methods

        public void Initialize(UiElement p_uiElement, ISceneContainer p_container)
        {
            var interactionsDatabase = p_container.Project.Databases.GetElement<InteractionsDatabaseSO>();
            _interactionDefinition = interactionsDatabase.GetElementByID(InteractionDefinitionID);

            _interactionSceneManager = p_container.GetElement<IInteractionSceneManager>();

            _objectName = p_uiElement.GetReference<TextMeshProUGUI>("Object Name");
            _inputText = p_uiElement.GetReference<TextMeshProUGUI>("Input Text");
            _actionText = p_uiElement.GetReference<TextMeshProUGUI>("Action Text");
        }

        public void Setup(IInteractableObjectManager p_interactable, RaycastHit p_raycastHit)
        {
            _objectName.text = p_interactable.InteractableName;
            // The input text comes from the interaction scene manager, which turns the
            // definition's input into a binding string.
            _inputText.text = _interactionSceneManager.GetInputBindingString(_interactionDefinition.Input);
            _actionText.text = _interactionDefinition.GetInteractionText();
        }

        public void Disable()
        {
        }

        #endregion
    }
}
