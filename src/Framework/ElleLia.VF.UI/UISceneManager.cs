/*
 * Builds the scene's UI under one root object and drives the interaction prompt. Initialization
 * creates hidden panels with their controllers, the prompt with all of its elements hidden, and
 * each subcontroller by type name. The first tick starts every panel. Each tick then compares the
 * player's selection with the prompted interactable and swaps the prompt when they differ,
 * listening to the shown interactable's update event to refresh it.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Interaction.Presentation;
using ElleLia.VF.UI.Data;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ElleLia.VF.UI
{
    public class UISceneManager : LogicManager<ISceneContainer>, IUISceneManager, IInitializeElement, ITickElement, IDisposeElement
    {
        private readonly UISceneConfigSO _config;
        private readonly List<PanelController> _panels = new List<PanelController>();
        private readonly List<IInteractionSubcontroller> _subcontrollers = new List<IInteractionSubcontroller>();
        private GameObject _root;
        /// <summary>
        /// Set on the first tick; it guards both the one-time OnStart pass and the OnDispose pass.
        /// </summary>
        private bool _isStarted;
        private IInteractionPlayerManager _player;
        private IInteractableObjectManager _promptedInteractable;
        /// <summary>
        /// Non-null only while a prompt element is visible and the update handler is attached.
        /// </summary>
        private IInteractionSubcontroller _promptedSubcontroller;

        public PanelReferences InteractionPrompt { get; private set; }

        public UISceneManager(ISceneContainer p_container, UISceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public void InitializeElement()
        {
            _root = new GameObject("UI");

            foreach (PanelControllerSchemeSO scheme in _config.Panels)
            {
                GameObject view = Object.Instantiate(scheme.PanelView, _root.transform);
                view.SetActive(false);
                PanelControllerBaseData baseData = new PanelControllerBaseData
                {
                    SceneContainer = Container,
                    PanelReferences = view.GetComponent<PanelReferences>()
                };
                _panels.Add(scheme.CreatePanelController(ref baseData));
            }

            InteractionPrompt = Object.Instantiate(_config.InteractionPromptView, _root.transform).GetComponent<PanelReferences>();
            foreach (UiElement element in InteractionPrompt.PanelElements)
            {
                element.gameObject.SetActive(false);
            }

            foreach (string typeName in _config.InteractionSubcontrollers)
            {
                // With throwOnError set to true, an unresolved name throws; Activator also needs a
                // public parameterless constructor.
                IInteractionSubcontroller subcontroller = (IInteractionSubcontroller)Activator.CreateInstance(Type.GetType(typeName, true));
                // Each subcontroller is bound to the prompt element at its own panel index.
                subcontroller.Initialize(InteractionPrompt.PanelElements[subcontroller.InteractionUIPanelIndex], Container);
                _subcontrollers.Add(subcontroller);
            }
        }

        public void TickElement()
        {
            if (!_isStarted)
            {
                _isStarted = true;
                foreach (PanelController panel in _panels)
                {
                    panel.OnStart();
                }
            }

            // Retried each tick until the player exists and has the interaction manager; until
            // then, the selection is null.
            _player ??= Container.Project.Player?.GetElement<IInteractionPlayerManager>();
            IInteractableObjectManager selected = _player?.Selected;
            // This is a reference comparison, so keeping the same selection does nothing. Any
            // change, including to null, hides the old prompt before the new one is shown.
            if (selected != _promptedInteractable)
            {
                HidePrompt();
                ShowPrompt(selected);
            }
        }

        public void DisposeElement()
        {
            HidePrompt();
            if (_isStarted)
            {
                foreach (PanelController panel in _panels)
                {
                    panel.OnDispose();
                }
            }
        }

        public T GetPanel<T>() where T : PanelController
        {
            foreach (PanelController panel in _panels)
            {
                // Returns the first panel of type T or a subtype, in config order, or null if
                // there is none.
                if (panel is T typedPanel)
                {
                    return typedPanel;
                }
            }

            return null;
        }

        public void SetCursorAvailability(bool p_available)
        {
        }

        private void ShowPrompt(IInteractableObjectManager p_interactable)
        {
            _promptedInteractable = p_interactable;
            // The selection is recorded even when no prompt can be shown, so the next tick does
            // not retry it.
            if (p_interactable?.InteractionDefinition == null)
            {
                return;
            }

            uint definitionID = p_interactable.InteractionDefinition.ElementID.Value;
            // Takes the first subcontroller whose definition ID matches; with no match, the
            // selection gets no prompt.
            _promptedSubcontroller = _subcontrollers.Find(x => x.InteractionDefinitionID == definitionID);
            if (_promptedSubcontroller == null)
            {
                return;
            }

            InteractionPrompt.PanelElements[_promptedSubcontroller.InteractionUIPanelIndex].gameObject.SetActive(true);
            _promptedSubcontroller.Setup(p_interactable, _player.SelectedHit);
            // Hooked after Setup and removed by HidePrompt, so at most one interactable is
            // listened to at a time.
            p_interactable.OnInteractableUpdate += InteractableUpdateHandler;
        }

        private void HidePrompt()
        {
            if (_promptedSubcontroller != null)
            {
                _promptedInteractable.OnInteractableUpdate -= InteractableUpdateHandler;
                _promptedSubcontroller.Disable();
                InteractionPrompt.PanelElements[_promptedSubcontroller.InteractionUIPanelIndex].gameObject.SetActive(false);
                _promptedSubcontroller = null;
            }

            _promptedInteractable = null;
        }

        private void InteractableUpdateHandler()
        {
            // Re-runs Setup with the current selection hit whenever the prompted interactable
            // reports a change.
            _promptedSubcontroller.Setup(_promptedInteractable, _player.SelectedHit);
        }
    }
}
