/*
 * Interactable tax chest that mirrors the scene's collected taxes and, when an interaction starts,
 * moves all of them into the instigator's inventory as coins. TryCreateInteraction stores the
 * interaction, and AssignToInteraction must come after it to hook FinishInteraction to the
 * interaction's start. SelectInteraction and EndInteraction play the opening or closing timeline
 * only while taxes remain. Tax events from the scene manager pose the director through
 * RefreshClosedState.
 */
using System;
using AK.Wwise;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace ElleLia.VF.Settlement.Logic
{
    public class TaxChestObjectManager : LogicManager<IObjectContainer>, ITaxChestObjectManager
    {
        public int CoinsToTake => _taxesSceneManager.GetTaxes();
        public bool HasCoins => CoinsToTake > 0;
        public ItemSchemeSO ItemScheme => _itemScheme;
        public string InteractableName => _localizedName.GetLocalizedString();
        public Transform DetectableTransform => Container.GameObject.transform;
        /// <summary>
        /// The chest can be selected only while the scene's taxes are above zero.
        /// </summary>
        public bool CanBeSelected => HasCoins;
        public InteractionDefinitionSO InteractionDefinition { get; }
 

        private readonly LocalizedString _localizedName;
        private readonly AK.Wwise.Event _collectEvent;
        private readonly ItemSchemeSO _itemScheme;
        private readonly TimelineAsset _openingTimeline;
        private readonly TimelineAsset _closingTimeline;
        private readonly TimelineAsset _halfCloseTimeline;
        private readonly PlayableDirector _playableDirector;
        private readonly ITaxesSceneManager _taxesSceneManager;

        /// <summary>
        /// Static, so listeners such as quest nodes hear collections from any chest instance.
        /// </summary>
        public static event Action OnCoinsCollected;

        public event Action OnInteractableUpdate;

        /// <summary>
        /// Set by TryCreateInteraction and cleared by FinishInteraction. AssignToInteraction and
        /// FinishInteraction both dereference it.
        /// </summary>
        private Interaction.Logic.Interaction _interaction;

        public TaxChestObjectManager(IObjectContainer p_container, LocalizedString p_localizedName, AK.Wwise.Event p_collectEv, ItemSchemeSO p_itemScheme, TimelineAsset p_openingTimeline, TimelineAsset p_closingTimeline, TimelineAsset p_halfCloseTimeline, PlayableDirector p_playableDirector) : base(p_container)
        {
            _localizedName = p_localizedName;
            _collectEvent = p_collectEv;
            _itemScheme = p_itemScheme;
            _openingTimeline = p_openingTimeline;
            _closingTimeline = p_closingTimeline;
            _halfCloseTimeline = p_halfCloseTimeline; 
            _playableDirector = p_playableDirector;

            _taxesSceneManager = Container.Scene.GetElement<ITaxesSceneManager>(true);
            InteractionDefinition = Container.Scene.Project.Databases.GetDatabaseElement<InteractionDefinitionSO>(458779, true); 

            _taxesSceneManager.OnTaxCollected += TaxCollectedHandler;
            // The director is evaluated and then posed as closed or half-closed, so the chest
            // shows the right state before any tax event arrives.
            _playableDirector.DeferredEvaluate();
            RefreshClosedState();
        }

        public void DisposeElement()
        {
            _taxesSceneManager.OnTaxCollected -= TaxCollectedHandler;
        }
         
        public void AssignToInteraction() => _interaction.OnStartInteraction += FinishInteraction;

        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            p_interaction = null;

            // Without an equipment manager no interaction is made, so the out value stays null and
            // false is returned.
            var a_equipmentManager = p_instigator.Container.GetElement<IEquipmentObjectManager>(false);

            if (a_equipmentManager == null) return false;
                 
            var a_interaction = new TaxChestInteraction(p_instigator, this, a_equipmentManager, p_instigator.Container.GameObject.transform.position, p_hitData);

            _interaction = a_interaction;
            p_interaction = a_interaction;

            return true;
        }

        public void SelectInteraction()
        {
            if (HasCoins)
            {
                _playableDirector.Stop();
                _playableDirector.Play(_openingTimeline);
            }
        }

        public void EndInteraction()
        {
            if (HasCoins)
            {
                _playableDirector.Stop();
                _playableDirector.Play(_closingTimeline);
            } 
        }

        private void TaxCollectedHandler(int p_taxCollected)
        {
            RefreshClosedState();
        }

        private void RefreshClosedState()
        {
            // While the opening timeline is loaded the chest stays as it is, so tax events do not
            // re-pose it.
            if (_playableDirector.playableAsset == _openingTimeline) return;

            _playableDirector.Stop();

            // Playing from time 1 and evaluating samples that point of the chosen timeline as a
            // still pose. Resetting initialTime to 0 afterwards makes later Play calls start from
            // the beginning.
            _playableDirector.initialTime = 1;

            // Taxes of zero or less pick the half-closed timeline, and positive taxes pick the
            // closed one.
            if (_taxesSceneManager.GetTaxes() <= 0)
                _playableDirector.Play(_halfCloseTimeline);
            else
                _playableDirector.Play(_closingTimeline);

            _playableDirector.Evaluate();
            _playableDirector.Stop();

            _playableDirector.initialTime = 0;
        }

        private void FinishInteraction()
        {
            _playableDirector.Stop();
            _playableDirector.Play(_halfCloseTimeline);

            // The whole current total is added as a quantity of the coin scheme before it is
            // zeroed below. SetTaxes raises no OnTaxCollected, so RefreshClosedState does not run
            // here.
            _interaction.Instigator.Container.GetElement<IInventoryObjectManager>(true).Add(_itemScheme, "", _taxesSceneManager.GetTaxes());

            _collectEvent?.Post(_interaction.Instigator.Container.GameObject);
            OnCoinsCollected?.Invoke();

            _taxesSceneManager.SetTaxes(0);

            // After this, a new TryCreateInteraction is required before AssignToInteraction can be
            // called again.
            _interaction.FinishInteraction(); 
            _interaction = null;
        }
    }
}
