/*
 * Drives a panel for staffing a well. When the player starts interacting with a building plate
 * whose building is a well, it stores that well's manager, sets the name label and shows the
 * panel. Activation builds three worker lists (unemployed, employed elsewhere, employed here) and
 * the upgrade entries, then hooks the close input and the list toggle arrows; deactivation unhooks
 * them and finishes the current interaction. Clicking a worker entry moves that settler to or from
 * the well and refreshes efficiency, sorting and the worker count. Nearly every method reads the
 * stored well manager, so an interaction must set it before the panel activates.
 */
using System;
using System.Runtime.CompilerServices;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.Helpers;
using ElleLia.Utility;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Construction.Presentation;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class WellBoardUIController : PanelController
    {
        /// <summary>
        /// Caches the main camera, which is used as the object that sound events are posted on, and
        /// registers a predicate that reads IsActive each time it is called, so UI input stays
        /// enabled only while this panel is active.
        /// </summary>
        public WellBoardUIController(ref PanelControllerBaseData p_baseData,
            LocalizedString p_workEfficiencyLabel, WellBoardUISFXCollection p_sfxCollection) : base(ref p_baseData)
        {
            _workEfficiencyLocalizedLabel = p_workEfficiencyLabel;
            _sfxCollection = p_sfxCollection;
            _currentCamera = Camera.main;
            _inputSceneManager = SceneContainer.GetElement<IInputSceneManager>();
            _inputSceneManager.EnableUiInput += () => IsActive;

            // The tooltip is looked up by its key string, so that key must exist in the panel's
            // Tooltips.
            ItemsListTooltip = Tooltips["Items_List (Tooltip)"];
        }

        /// <summary>
        /// References are taken by index into PanelElements: 1 holds the header and efficiency
        /// text, 3 the scroll arrows and bar, 4 to 6 the three worker lists, and 10 the upgrades
        /// list, so these indices must match the panel layout.
        /// </summary>
        public override void OnStart()
        {
            _interactionPlayerManager = SceneContainer.Project.Player.GetElement<IInteractionPlayerManager>();
            _settlersSceneManager = SceneContainer.GetElement<ISettlersSceneManager>();

            _buildingNameLabel = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Building_Name_Label");
            _buildingTab = PanelReferences.PanelElements[1].GetReference<CanvasGroup>("Building_Tab");
            _workEfficiencyText =
                PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Work_Efficiency");

            _workersUpNavigationArrow = PanelReferences.PanelElements[3].GetReference<Button>("Up_Navigation_Arrow");
            _workersDownNavigationArrow = PanelReferences.PanelElements[3].GetReference<Button>("Down_Navigation_Arrow");
            _workersScrollbar = PanelReferences.PanelElements[3].GetReference<Scrollbar>("Workers_Scrollbar");

            _unemployedWorkersList = PanelReferences.PanelElements[4];
            _unemployedListUIController =
                PanelReferences.PanelElements[4].GetReference<WorkerBoardListUIController>("List_Controller");
            _employedElsewhereWorkersList = PanelReferences.PanelElements[5];
            _employedElsewhereListUIController =
                PanelReferences.PanelElements[5].GetReference<WorkerBoardListUIController>("List_Controller");
            _employedHereWorkersList = PanelReferences.PanelElements[6];
            _employedWorkersAmount = PanelReferences.PanelElements[6].GetReference<TextMeshProUGUI>("Amount");
            _employedHereListUIController =
                PanelReferences.PanelElements[6].GetReference<WorkerBoardListUIController>("List_Controller");

            _upgradesElement = PanelReferences.PanelElements[10];
            _emptyUpgradeListInfo = _upgradesElement.GetReference<TextMeshProUGUI>("Empty_List_Text");

            // This handler is subscribed for the panel's whole lifetime and removed only in
            // OnDispose, so interactions are caught even while the panel is hidden.
            _interactionPlayerManager.OnStartInteraction += InteractionStartedHandler;
            _workersUpNavigationArrow.onClick.AddListener(ScrollUpWorkers);
            _workersDownNavigationArrow.onClick.AddListener(ScrollDownWorkers);
        }

        public override void OnDispose()
        {
            _interactionPlayerManager.OnStartInteraction -= InteractionStartedHandler;
            _workersUpNavigationArrow.onClick.RemoveListener(ScrollUpWorkers);
            _workersDownNavigationArrow.onClick.RemoveListener(ScrollDownWorkers);
        }

        public override void PreActivationLogic()
        {
            base.PreActivationLogic();
            // The efficiency text is filled before activation so the panel never shows a stale
            // value; it reads _wellBuildingManager, which must already be set.
            RefreshWorkerEfficiency();
        }

        public override void ActivationLogic()
        {
            base.ActivationLogic();

            SetCursorAvailability(true);
            // Upgrades are rebuilt and events hooked first, then SelectBuildingTab reloads the
            // worker lists.
            SetupUpgrades();
            SubscribeEvents();
            SelectBuildingTab();
        }

        private void SubscribeEvents()
        {
            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed += EscapeButtonClickedHandler;
            // These listeners are added on every activation and cleared in UnsubscribeEvents, so
            // repeated openings do not stack duplicate handlers.
            _unemployedListUIController.ToggleArrow.onClick.AddListener(() =>
            {
                _unemployedListUIController.ToggleContent();
                PlayListToggleSFX();
            });
            _employedElsewhereListUIController.ToggleArrow.onClick.AddListener(() =>
            {
                _employedElsewhereListUIController.ToggleContent();
                PlayListToggleSFX();
            });
            _employedHereListUIController.ToggleArrow.onClick.AddListener(() =>
            {
                _employedHereListUIController.ToggleContent();
                PlayListToggleSFX();
            });
        }

        private void PlayListToggleSFX()
        {
            // The null-conditional means that a missing sound event plays nothing.
            _sfxCollection.ToggleListButtonSFX?.Post(_currentCamera.gameObject);
        }

        public override void DeactivationLogic()
        {
            base.DeactivationLogic();

            DeactivateCursorAndInputScheme();
            UnsubscribeEvents();

            // The stored well is not reset here, so this check depends only on whether the last
            // plate interaction found a well.
            if(_wellBuildingManager == null) return;
            _interactionPlayerManager.CurrentInteraction?.FinishInteraction();
        }

        private void DeactivateCursorAndInputScheme()
        {
            SetCursorAvailability(false);
        }

        private void UnsubscribeEvents()
        {
            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed -= EscapeButtonClickedHandler;
            // RemoveAllListeners clears every listener on these arrows, not only the lambdas added
            // in SubscribeEvents.
            _unemployedListUIController.ToggleArrow.onClick.RemoveAllListeners();
            _employedElsewhereListUIController.ToggleArrow.onClick.RemoveAllListeners();
            _employedHereListUIController.ToggleArrow.onClick.RemoveAllListeners();
        }

        private void SelectBuildingTab()
        {
            // The tab is made visible and able to receive clicks before its content is loaded.
            _buildingTab.alpha = 1f;
            _buildingTab.blocksRaycasts = true;

            LoadBuildingTab();
        }

        private void EscapeButtonClickedHandler()
        {
            ShowHidePanel(false);
        }

        private void InteractionStartedHandler(IInteractableObjectManager p_interactableManager, RaycastHit p_raycastHit)
        {
            // Interactions with anything other than a building plate are ignored.
            if (p_interactableManager is not IBuildingPlateObjectManager buildingPlateObjectManager) return;
            // The field is assigned before the null check, so a plate without a well clears any
            // previously stored well.
            _wellBuildingManager = buildingPlateObjectManager.GetBuilding<IWellBuildingManager>();
            if (_wellBuildingManager == null) return;

            _buildingNameLabel.text = _wellBuildingManager.Construction.Blueprint.Name;
            ShowHidePanel();
        }

        private void RefreshWorkerEfficiency()
        {
            // Efficiency is scaled to percent and rounded to one decimal, e.g. 0.8456 becomes
            // 84.56 and then 84.6, shown as "label: 84.6%".
            _workEfficiencyText.text = $"{_workEfficiencyLocalizedLabel.GetLocalizedString()}: {(float) Math.Round(_wellBuildingManager.EfficiencyController.Efficiency * 100f, 1)}%";
        }

        private void LoadBuildingTab()
        {
            // All three lists are emptied first because this runs on every activation and would
            // otherwise duplicate entries.
            _unemployedWorkersList.DestroyAllRuntimeElements();
            _employedElsewhereWorkersList.DestroyAllRuntimeElements();
            _employedHereWorkersList.DestroyAllRuntimeElements();
            
            // Settlers without a WorkplaceAiManager, flagged IGNORE_EMPLOYMENT, or not hireable
            // are skipped; those without a workplace go to the unemployed list; those working at
            // this well are skipped here and added from the well's own list below; all others go
            // to the employed elsewhere list.
            foreach (ISettlerAiManager settlerAiManager in _settlersSceneManager.AliveSettlers)
            {
                if (settlerAiManager.Container.GetElement<IWorkplaceAiManager>() is not WorkplaceAiManager settlerManager) continue;
                
                if (settlerManager.Settler.Flags.HasFlag(SettlerFlags.IGNORE_EMPLOYMENT) == true ||
                    settlerManager.Settler.CanBeHired() == false) continue;
                if (settlerManager.Workplace == null)
                {
                    AddSettlerElement(settlerManager, _unemployedWorkersList, _unemployedListUIController, true);
                    continue;
                }
                
                if (settlerManager.Workplace == _wellBuildingManager) continue;
                AddSettlerElement(settlerManager, _employedElsewhereWorkersList, _employedElsewhereListUIController, true);
            }

            // The employed-here list comes from the well's own settler list without the flag or
            // hireability filters, and its entries unassign on click.
            foreach (WorkplaceAiManager settlerManager in _wellBuildingManager.SettlersController.Settlers)
            {
                AddSettlerElement(settlerManager, _employedHereWorkersList, _employedHereListUIController, false);
            }
            
            // Sorting labels are set up only after every entry exists, and the default sorting is
            // then applied to each list.
            _unemployedListUIController.InitializeSortingLabels(_unemployedWorkersList);
            _employedHereListUIController.InitializeSortingLabels(_employedHereWorkersList);
            _employedElsewhereListUIController.InitializeSortingLabels(_employedElsewhereWorkersList);
            
            _unemployedListUIController.SetDefaultSorting(false);
            _employedHereListUIController.SetDefaultSorting(false);
            _employedElsewhereListUIController.SetDefaultSorting(false);
            
            // AddSettlerElement already updates the count, but this call also covers the case
            // where no settler was added.
            UpdateWorkerAmount();
        }

        /// <summary>
        /// Creates one list entry for a settler; p_isAssigned set to true makes a click assign the
        /// settler to this well, false makes it unassign. No call here passes p_listenToClick, so
        /// it is always true.
        /// </summary>
        private void AddSettlerElement(WorkplaceAiManager p_settlerManager, UiElement p_list, WorkerBoardListUIController p_listController, bool p_isAssigned, bool p_listenToClick = true)
        {
            WorkerBoardSettlerReferences worker = p_list.AddRuntimeElement().GetComponent<WorkerBoardSettlerReferences>();
            worker.Name.text = p_settlerManager.Settler.BaseInfo.Name;

            // Warriors show the configured warrior profession; others show their workplace's
            // profession, or "-" when they have none.
            if (p_settlerManager.Settler.IsWarrior())
            {
                worker.Profession.text = _settlersSceneManager.Config.WarriorProfessionDefinition.Name;
            }
            else
            {
                worker.Profession.text = p_settlerManager.Workplace?.SettlersProfession.Name ?? "-";
            }

            // A mismatch is only logged, with the panel's scene path; the loop below uses the
            // smaller count, so with 5 labels and 4 sort attributes only the first 4 labels are
            // filled.
            if (worker.Attributes.Length != p_listController.SortAttributeOrder.Count)
            {
                Debug.LogError($"[{PanelReferences.PanelTransform.gameObject.GetPathOnScene()}]\n" +
                               $"Worker label attributes count ({worker.Attributes.Length}) " +
                               $"doesnt equal those set in list \"{p_listController.gameObject.name}\" controller ({p_listController.SortAttributeOrder.Count})! ");
            }
            for (int index = 0; index < Math.Min(p_listController.SortAttributeOrder.Count, worker.Attributes.Length); index++)
            {
                SettlerAttributeDefinitionSO attributeDefinitionSO = p_listController.SortAttributeOrder[index];
                worker.Attributes[index].Level.text = p_settlerManager.Settler.Attributes.GetAttributeLevel(attributeDefinitionSO).ToString();
                // The focus marker is shown only on the attribute that matches the well's
                // profession attribute.
                worker.Attributes[index].Focus.SetActive(attributeDefinitionSO == _wellBuildingManager.SettlersProfession.Attribiute);
            }
            
            if (p_listenToClick)
            {
                if (p_isAssigned)
                {
                    // The lambda captures this entry's transform so the click destroys exactly
                    // this element before the settler is moved.
                    worker.Button.onClick.AddListener(() =>
                    {
                        _sfxCollection.WorkerButtonSFX?.Post(_currentCamera.gameObject);
                        AssignWorker(p_settlerManager, worker.transform as RectTransform);
                    });
                }
                else
                {
                    worker.Button.onClick.AddListener(() =>
                    {
                        _sfxCollection.WorkerButtonSFX?.Post(_currentCamera.gameObject);
                        UnassignWorker(p_settlerManager, worker.transform as RectTransform);
                    });
                }
            }
            
            UpdateWorkerAmount();
        }

        private void AssignWorker(WorkplaceAiManager p_settlerManager, RectTransform p_element)
        {
            // Capacity is checked by counting employed-here entries, e.g. with a maximum of 4 and
            // 4 entries the click does nothing.
            if(_employedHereWorkersList.RuntimeElements.Count >= _wellBuildingManager.Config.SettlersMaxAmount) return;
            
            // A settler with a workplace came from the employed elsewhere list and is first
            // removed from that workplace; otherwise the entry belongs to the unemployed list.
            if (p_settlerManager.Workplace != null)
            {
                p_settlerManager.Workplace.SettlersController.RemoveSettler(p_settlerManager);
                _employedElsewhereWorkersList.DestroyRuntimeElement(p_element);
            }
            else
            {
                _unemployedWorkersList.DestroyRuntimeElement(p_element);
            }
            
            _wellBuildingManager.SettlersController.AddSettler(p_settlerManager);
            // The new entry unassigns on click; RefreshWorkerData then recomputes efficiency,
            // re-sorts all three lists and updates the count.
            AddSettlerElement(p_settlerManager, _employedHereWorkersList, _employedHereListUIController, false);
            RefreshWorkerData();
        }

        private void UnassignWorker(WorkplaceAiManager p_settlerManager, RectTransform p_element)
        {
            _wellBuildingManager.SettlersController.RemoveSettler(p_settlerManager);
            _employedHereWorkersList.DestroyRuntimeElement(p_element);
            // The unassigned settler reappears in the unemployed list with an assign click.
            AddSettlerElement(p_settlerManager, _unemployedWorkersList, _unemployedListUIController, true);
            RefreshWorkerData();
        }

        private void UpdateWorkerAmount()
        {
            // Shows current against maximum, e.g. "3/5".
            _employedWorkersAmount.text = $"{_employedHereWorkersList.RuntimeElements.Count}/" +
                                          $"{_wellBuildingManager.Config.SettlersMaxAmount}";
        }

        private void RefreshWorkerData()
        {
            RefreshWorkerEfficiency();
            _unemployedListUIController.UpdateSlotsWithCurrentSorting();
            _employedElsewhereListUIController.UpdateSlotsWithCurrentSorting();
            _employedHereListUIController.UpdateSlotsWithCurrentSorting();
            UpdateWorkerAmount();
        }

        private void ScrollUpWorkers()
        {
            // The result is clamped to the scrollbar's 0 to 1 range, e.g. a value of 0.95 raised
            // by a step of 0.1 becomes 1, not 1.05.
            _workersScrollbar.value = Mathf.Clamp(_workersScrollbar.value + SCROLLBAR_ARROW_RANGE, 0f, 1f);
        }

        private void ScrollDownWorkers()
        {
            _workersScrollbar.value = Mathf.Clamp(_workersScrollbar.value - SCROLLBAR_ARROW_RANGE, 0f, 1f);
        }

        private void SetupUpgrades()
        {
            ConstructionStageElement[] constructionStageElements = _wellBuildingManager.Construction.Site.GetUpgradesElements();

            // The empty-list text is shown only when the site has no upgrade elements.
            _emptyUpgradeListInfo.enabled = constructionStageElements.Length == 0;
            
            // Existing entries are disposed before their elements are destroyed, since the list is
            // rebuilt on every activation.
            foreach (RectTransform runtimeElement in _upgradesElement.RuntimeElements)
            {
                runtimeElement.GetComponent<ConstructionUpgradeUiController>().Dispose();
            }
            _upgradesElement.DestroyAllRuntimeElements();
            // The database and construction scene manager are fetched once and passed to every
            // upgrade entry.
            LargeResourcesDatabaseSO largeResourcesDatabase = SceneContainer.Project.Databases.GetElement<LargeResourcesDatabaseSO>();
            IConstructionSceneManager constructionSceneManager = SceneContainer.GetElement<IConstructionSceneManager>();
            foreach (ConstructionStageElement element in constructionStageElements)
            {
                _upgradesElement.AddRuntimeElement().GetComponent<ConstructionUpgradeUiController>().Initialize(element, largeResourcesDatabase, constructionSceneManager);
            }
        }
    }
}
