/*
 * UI-side handler for one kind of interaction, identified by a panel index and a definition ID. It
 * is initialized with a UI element and scene, set up with a target and hit, and disabled.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;

namespace ElleLia.VF.Interaction.Presentation
{
    public interface IInteractionSubcontroller
    {
        uint InteractionUIPanelIndex { get; }
        uint InteractionDefinitionID { get; }

        void Initialize(UiElement p_uiElement, ISceneContainer p_container);

        void Setup(IInteractableObjectManager p_interactable, RaycastHit p_raycastHit);

        void Disable();
    }
}
