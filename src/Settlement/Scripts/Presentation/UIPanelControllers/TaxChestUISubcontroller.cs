/*
 * Fills the default interaction prompt for tax chests and drives the chest's interaction lifetime.
 * Setup acts only when the interactable is a TaxChestObjectManager: it keeps that manager, calls
 * SelectInteraction on it, then shows its name and the coin item's name with the amount to take.
 * Disable later calls EndInteraction on the kept manager. Initialize must run first to cache the
 * two text fields.
 */
#region Usings

using System;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Interaction.Presentation;
using ElleLia.VF.Settlement.Logic;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using TMPro;
using UnityEngine;
using Zenject;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using static ElleLia.VF.Interaction.Presentation.UiPanelsDefinitions;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
    public class TaxChestUISubcontroller : IInteractionSubcontroller
    {

        #region Fields

        private TextMeshProUGUI _objectName;
        private TextMeshProUGUI _actionText;

        private TaxChestObjectManager _manager;

        #endregion

        #region Properties

        public uint InteractionUIPanelIndex => (uint)VF_InteractionUIPanelIndexes.Default;
        public uint InteractionDefinitionID => 458779;
        #endregion

        #region Public methods

        public void Initialize(UiElement p_uiElement, ISceneContainer p_container)
        {
            _objectName = p_uiElement.GetReference<TextMeshProUGUI>("Object Name");
            _actionText = p_uiElement.GetReference<TextMeshProUGUI>("Action Text");
        }

        public void Setup(IInteractableObjectManager p_interactable, RaycastHit p_raycastHit)
        {
            // Other interactable types leave the texts and _manager untouched, so a later Disable
            // still ends the last tax chest kept.
            if (p_interactable is not TaxChestObjectManager manager) {
                return;
            }

            _manager = manager;

            _manager.SelectInteraction();

            _objectName.SetText($"{_manager.InteractableName}");
            // For an item named Coin and CoinsToTake of 5 this reads "Coin x5".
            _actionText.SetText($"{_manager.ItemScheme.Data.Name} x{_manager.CoinsToTake}");

        }

        public void Disable()
        {
            // The null check covers Disable before any tax chest has been set up.
            _manager?.EndInteraction();
        }

        #endregion
    }
}
