/*
 * Base for the logic that drives one UI panel. The constructor takes the scene container and panel
 * root from a PanelControllerBaseData, wraps each TooltipReferences under the panel, inactive ones
 * included, in a TextTooltipController keyed by GameObject name, and hides those tooltips.
 * ShowHidePanel toggles the panel's GameObject between the pre and post hooks, then by default has
 * the scene's IUISceneManager match cursor availability.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;

namespace ElleLia.Core.UI.Logic
{
    public abstract class PanelController
    {
        public ISceneContainer SceneContainer { get; }
        public PanelReferences PanelReferences { get; }
        public bool IsActive { get; private set; }
        protected Dictionary<string, TextTooltipController> Tooltips { get; } = new Dictionary<string, TextTooltipController>();

        protected PanelController(ref PanelControllerBaseData p_baseData)
        {
            SceneContainer = p_baseData.SceneContainer;
            PanelReferences = p_baseData.PanelReferences;

            foreach (TooltipReferences tooltip in PanelReferences.GetComponentsInChildren<TooltipReferences>(true))
            {
                // When names repeat, the later tooltip replaces the earlier one in the dictionary,
                // though both are hidden.
                Tooltips[tooltip.gameObject.name] = new TextTooltipController(tooltip);
                tooltip.gameObject.SetActive(false);
            }
        }

        public void ShowHidePanel(bool p_show = true, bool p_updateCursor = true)
        {
            // Does nothing when the panel is already in the requested state, so the hooks and the
            // cursor update are not repeated.
            if (p_show == IsActive)
            {
                return;
            }

            if (p_show)
            {
                // Pre-hooks run while IsActive still holds the old state; post-hooks see the new
                // state with the GameObject already switched.
                PreActivationLogic();
                IsActive = true;
                PanelReferences.gameObject.SetActive(true);
                ActivationLogic();
            }
            else
            {
                PreDeactivationLogic();
                IsActive = false;
                PanelReferences.gameObject.SetActive(false);
                DeactivationLogic();
            }

            if (p_updateCursor)
            {
                // The cursor follows visibility: showing a panel makes it available and hiding
                // makes it unavailable. Pass false to leave it unchanged.
                SetCursorAvailability(p_show);
            }
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnDispose()
        {
        }

        public virtual void PreActivationLogic()
        {
        }

        public virtual void ActivationLogic()
        {
        }

        public virtual void PreDeactivationLogic()
        {
        }

        public virtual void DeactivationLogic()
        {
        }

        protected void SetCursorAvailability(bool p_available)
        {
            // The IUISceneManager is looked up on every call rather than cached.
            SceneContainer.GetElement<IUISceneManager>(true).SetCursorAvailability(p_available);
        }
    }
}
