/*
 * Drives the board panel for a gathering, hunting or extraction building, which opens when the
 * player interacts with one of its extraction plates. The interaction handler stores the building
 * and picks the tab labels for its type. The activation methods then fill the missing-tools,
 * upgrades and production views from that stored building and hook up input, clock and order
 * events, and deactivation unhooks them again. The production tab lists orders by tier with a
 * progress percentage and a summary of enabled orders, refreshed as game minutes pass. The
 * building tab sorts hireable settlers into three lists so workers can be moved between this
 * building and others.
 */
using System.Collections.Generic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.Utility;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Construction.Presentation;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Items.Inventory;

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class ExtractionBoardUIController : PanelController
    {
        /// <summary>
        /// Caches the panel's widgets from numbered panel elements: 1 holds the labels and tab
        /// buttons, 2 the production header, 3 the worker scrolling, 4 to 6 the three worker lists,
        /// 7 to 9 the tier lists, 10 to 12 the upgrades, summary and missing tools. These
        /// subscriptions last for the whole panel lifetime and are undone only in OnDispose.
        /// </summary>
        public override void OnStart()
        {
            _interactionPlayerManager = SceneContainer.Project.Player.GetElement<IInteractionPlayerManager>();
            _settlersSceneManager = SceneContainer.GetElement<ISettlersSceneManager>();
            _managementLabel = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Management_Label");
            _buildingNameLabel = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Building_Name_Label");
            _buildingTab = PanelReferences.PanelElements[1].GetReference<CanvasGroup>("Building_Tab");
            _productionTab = PanelReferences.PanelElements[1].GetReference<CanvasGroup>("Production_Tab");
            _tabBuildingBtn = PanelReferences.PanelElements[1].GetReference<ExtractionBoardTabButtonController>("Building_Tab_Button");
            _tabProductionBtn = PanelReferences.PanelElements[1].GetReference<ExtractionBoardTabButtonController>("Production_Tab_Button");
            _workEfficiencyText = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Work_Efficiency");
            _productionButtonLabel = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Production_Button_Label");
            _workersUpNavigationArrow = PanelReferences.PanelElements[3].GetReference<Button>("Up_Navigation_Arrow");
            _workersDownNavigationArrow = PanelReferences.PanelElements[3].GetReference<Button>("Down_Navigation_Arrow");
            _workersScrollbar = PanelReferences.PanelElements[3].GetReference<Scrollbar>("Workers_Scrollbar");
            _unemployedWorkersList = PanelReferences.PanelElements[4];
            _unemployedListUIController = PanelReferences.PanelElements[4].GetReference<WorkerBoardListUIController>("List_Controller");
            _employedElsewhereWorkersList = PanelReferences.PanelElements[5];
            _employedElsewhereListUIController = PanelReferences.PanelElements[5].GetReference<WorkerBoardListUIController>("List_Controller");
            _employedHereWorkersList = PanelReferences.PanelElements[6];
            _employedWorkersAmount = PanelReferences.PanelElements[6].GetReference<TextMeshProUGUI>("Amount");
            _employedHereListUIController = PanelReferences.PanelElements[6].GetReference<WorkerBoardListUIController>("List_Controller");
            _tierIList = PanelReferences.PanelElements[7];
            _tierIIList = PanelReferences.PanelElements[8];
            _tierIIIList = PanelReferences.PanelElements[9];
            _productionHeader = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("Header");
            _timeUntilHarvest = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("TimeUntilHarvest");
            _upgradesElement = PanelReferences.PanelElements[10];
            _emptyUpgradeListInfo = _upgradesElement.GetReference<TextMeshProUGUI>("Empty_List_Text");
            _summaryItemsElement = PanelReferences.PanelElements[11];
            _missingToolsElement = PanelReferences.PanelElements[12];
            _textTooltip = Tooltips["Text (Tooltip)"];
            // The panel is opened from this interaction event rather than by its own input.
            _interactionPlayerManager.OnStartInteraction += InteractionStartedHandler;
            _workersUpNavigationArrow.onClick.AddListener(ScrollUpWorkers);
            _workersDownNavigationArrow.onClick.AddListener(ScrollDownWorkers);
        }

        public override void OnDispose()
        {
            // Mirrors the subscriptions made in OnStart, so it must run with the same cached
            // references still set.
            _interactionPlayerManager.OnStartInteraction -= InteractionStartedHandler;
            _workersUpNavigationArrow.onClick.RemoveListener(ScrollUpWorkers);
            _workersDownNavigationArrow.onClick.RemoveListener(ScrollDownWorkers);
        }

        public override void PreActivationLogic()
        {
            base.PreActivationLogic();
            // Reads the building chosen by InteractionStartedHandler, so that handler has to run
            // before the panel activates.
            RefreshWorkerEfficiency();
        }

        public override void ActivationLogic()
        {
            base.ActivationLogic();
            // The steps below read _gatheringBuildingManager, and the two labels use whichever
            // texts InteractionStartedHandler chose for this building's type.
            RefreshMissingTools();
            SetCursorAvailability(true);
            SetupUpgrades();
            SubscribeEvents();
            _productionButtonLabel.SetText(_currentProductionButtonLabel.GetLocalizedString());
            _productionHeader.SetText(_currentProductionButtonLabel.GetLocalizedString());
            // Every opening starts on the production tab; passing false keeps the tab sound from
            // playing during activation.
            SelectProductionTab(false);
        }

        /// <summary>
        /// Listeners added here are per activation and are removed in UnsubscribeEvents on
        /// deactivation, so reopening the panel does not stack duplicate handlers.
        /// </summary>
        private void SubscribeEvents()
        {
            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed += EscapeButtonClickedHandler;
            _timeManager.Day.OnMinutesAdded += MinutesAddedHandler;
            // Lambdas cannot be removed by reference, which is why UnsubscribeEvents clears these
            // buttons with RemoveAllListeners instead.
            _tabProductionBtn.Button.onClick.AddListener(() => SelectProductionTab());
            _tabBuildingBtn.Button.onClick.AddListener(SelectBuildingTab);
            // Each list arrow both expands or collapses its own list and plays the shared toggle
            // sound.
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
            // Toggling an order changes which tools are needed, so the missing-tools row is
            // rebuilt through OrderToggledHandler.
            _gatheringBuildingManager.OrdersController.OnOrderToggled += OrderToggledHandler;
            
        }

        private void PlayListToggleSFX()
        {
            // The sound is optional; when the collection has no event set, nothing is posted.
            _sfxCollection.ToggleListButtonSFX?.Post(_currentCamera.gameObject);
        }

        public override void DeactivationLogic()
        {
            base.DeactivationLogic();
            DeactivateCursorAndInputScheme();
            UnsubscribeEvents();
            _textTooltip.HideTooltip();
            // With no building stored, the interaction is left alone; otherwise closing the panel
            // also finishes the interaction that opened it.
            if (_gatheringBuildingManager is null)
            {
                return;
            }
            _interactionPlayerManager.CurrentInteraction?.FinishInteraction();
        }

        void DeactivateCursorAndInputScheme()
        {

            SetCursorAvailability(false);
        }

        private void UnsubscribeEvents()
        {
            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed -= EscapeButtonClickedHandler;
            _timeManager.Day.OnMinutesAdded -= MinutesAddedHandler;
            _tabProductionBtn.Button.onClick.RemoveAllListeners();
            _tabBuildingBtn.Button.onClick.RemoveAllListeners();
            _unemployedListUIController.ToggleArrow.onClick.RemoveAllListeners();
            _employedElsewhereListUIController.ToggleArrow.onClick.RemoveAllListeners();
            _employedHereListUIController.ToggleArrow.onClick.RemoveAllListeners();
            // Guarded because the orders controller is reached through the building, which may not
            // be set yet.
            if(_gatheringBuildingManager is not null) _gatheringBuildingManager.OrdersController.OnOrderToggled -= OrderToggledHandler;
        }

        /// <summary>
        /// Hides the production tab and makes it ignore clicks, then shows the building tab and
        /// rebuilds its worker lists from scratch.
        /// </summary>
        private void SelectBuildingTab()
        {
            _sfxCollection.TabButtonSFX?.Post(_currentCamera.gameObject);
            _productionTab.alpha = 0;
            _productionTab.blocksRaycasts = false;
            _buildingTab.alpha = 1;
            _buildingTab.blocksRaycasts = true;
            ToggleButtonSelection(_tabBuildingBtn);
            LoadBuildingTab();
        }

        /// <summary>
        /// Both tabs stay in the hierarchy; switching only changes alpha and raycast blocking so
        /// the hidden tab neither shows nor takes clicks.
        /// </summary>
        private void SelectProductionTab(bool p_playSFX = true)
        {
            if(p_playSFX)
                _sfxCollection.TabButtonSFX?.Post(_currentCamera.gameObject);
            _productionTab.alpha = 1;
            _productionTab.blocksRaycasts = true;
            _buildingTab.alpha = 0;
            _buildingTab.blocksRaycasts = false;
            ToggleButtonSelection(_tabProductionBtn);
            LoadProductionTab();
        }

        /// <summary>
        /// Both tab buttons receive the chosen button so each can decide for itself whether it is
        /// the selected one.
        /// </summary>
        void ToggleButtonSelection(ExtractionBoardTabButtonController p_buttonController)
        {
            _tabProductionBtn.SelectButton(p_buttonController);
            _tabBuildingBtn.SelectButton(p_buttonController);
        }

        private void EscapeButtonClickedHandler()
        {
            ShowHidePanel(false, false);
        }
        
        private void InteractionStartedHandler(IInteractableObjectManager p_interactableManager, RaycastHit p_raycastHit)
        {
            // Interactions with anything other than an extraction plate are ignored and leave the
            // panel closed.
            if (p_interactableManager is not IExtractionPlateObjectManager plate)
            {
                return;
            }
            // The building is stored before the panel is shown, since the refresh methods in this
            // class all read it.
            _gatheringBuildingManager = plate.GetExtractionBuilding();
            _buildingNameLabel.text = _gatheringBuildingManager.Construction.Blueprint.Name;
            
            // A type not listed here keeps the labels chosen for the previously opened building.
            switch (_gatheringBuildingManager.ExtractionType)
            {
                case ExtractionBuildingType.Hunting:
                    _currentProductionButtonLabel = _config.HuntingTabLabel;
                    _currentProductionManagementLabel = _config.HuntingTabManageLabel;
                    break;
                case ExtractionBuildingType.Extraction:
                    _currentProductionButtonLabel = _config.ExtractionTabLabel;
                    _currentProductionManagementLabel = _config.ExtractionTabManageLabel;
                    break;
                case ExtractionBuildingType.Gathering:
                    _currentProductionButtonLabel = _config.GatheringTabLabel;
                    _currentProductionManagementLabel = _config.GatheringTabManageLabel;
                    break;
            }

            ShowHidePanel(true, false);
        }

        void LoadProductionTab()
        {
            _managementLabel.SetText(_currentProductionManagementLabel.GetLocalizedString());
            LoadProductionElements();
            // Called with 0 only to draw the timer and percentages at once; the minute argument is
            // not used by the handler.
            MinutesAddedHandler(0);
        }

        /// <summary>
        /// Splits the order timer into hours and minutes: for example TimerMinutes = 135 gives 135
        /// / 60 = 2 and 135 % 60 = 15, shown as "02:15" in the configured colour inside the
        /// localized harvest text.
        /// </summary>
        private void MinutesAddedHandler(byte p_minute)
        {
            int hours = _gatheringBuildingManager.OrdersController.TimerMinutes / 60;
            int minutesLeft = _gatheringBuildingManager.OrdersController.TimerMinutes % 60;
            _timeUntilHarvest.text = 
                string.Format(_config.TimeUntilHarvestLabel.GetLocalizedString(), 
                    $"<color=#{_timeColor}>{hours:00}:{minutesLeft:00}</color>");
            
            // Only enabled orders get a new percentage; disabled ones keep the value they last
            // showed.
            foreach (ExtractionBoardItemUIController itemController in _currentControllers)
            {
                if (itemController.CurrentController.Enabled)
                {
                    itemController.SetPercentage(_gatheringBuildingManager.OrdersController.GetOrderPercentage(itemController.CurrentController));
                }
            }
            // Summary rows are updated in place here; they are rebuilt only by UpdateSummaryItems.
            foreach (RectTransform element in _summaryItemsElement.RuntimeElements)
            {
                ExtractionBoardSummaryItemUIController controller = element.GetComponent<ExtractionBoardSummaryItemUIController>();
                controller.SetGroupsAmount(_gatheringBuildingManager.OrdersController.GetGroupsAmount(controller.CurrentController));
            }
        }

        /// <summary>
        /// Clears all three tier lists and the controller list before rebuilding, so each call
        /// starts from an empty production view.
        /// </summary>
        void LoadProductionElements()
        {
            _tierIList.DestroyAllRuntimeElements();
            _tierIIList.DestroyAllRuntimeElements();
            _tierIIIList.DestroyAllRuntimeElements();
            _currentControllers = new List<ExtractionBoardItemUIController>();
            ExtractionBoardItemUIController itemController = null;
            
            foreach (var controller in 
                     _gatheringBuildingManager.OrdersController.Orders)
            {
                // Orders of tier 1, 2 and 3 go into the first, second and third tier list
                // respectively.
                switch (controller.Order.Tier)
                {
                    case 1:
                        itemController = _tierIList.AddRuntimeElement().GetComponent<ExtractionBoardItemUIController>();
                        break;
                    case 2:
                        itemController = _tierIIList.AddRuntimeElement().GetComponent<ExtractionBoardItemUIController>();
                        break;
                    case 3:
                        itemController = _tierIIIList.AddRuntimeElement().GetComponent<ExtractionBoardItemUIController>();
                        break;
                }
                if (itemController == null)
                {
                    continue;
                }
                // Each item gets the order, the shared item tooltip, its current percentage and
                // the sound set.
                itemController.SetupButton(controller, ItemsListTooltip, _gatheringBuildingManager.OrdersController.GetOrderPercentage(controller), _sfxCollection);
                // Selecting an item rebuilds the summary, so the summary follows the player's
                // selection of orders.
                itemController.OnItemSelection += UpdateSummaryItems;
                _currentControllers.Add(itemController);
            }
            UpdateWorkerAmount();
            UpdateSummaryItems();
        }

        /// <summary>
        /// Rebuilds the summary from scratch with one row per enabled order and hides the item
        /// tooltip so it does not point at a destroyed row.
        /// </summary>
        private void UpdateSummaryItems()
        {
            _summaryItemsElement.DestroyAllRuntimeElements();
            ItemsListTooltip.HideTooltip();
            List<ExtractionBoardSummaryItemUIController> summaries = new List<ExtractionBoardSummaryItemUIController>();
            foreach (var order in _gatheringBuildingManager.OrdersController.Orders)
            {
                if (!order.Enabled)
                    continue;
                
                var element = _summaryItemsElement.AddRuntimeElement();
                ExtractionBoardSummaryItemUIController item = element.GetComponent<ExtractionBoardSummaryItemUIController>();
                item.SetupElement(order, _gatheringBuildingManager.OrdersController.GetGroupsAmount(order), ItemsListTooltip);
                summaries.Add(item);
            }

            // Sorts rows by group count ascending, then moves each to the front in that order, so
            // the last moved ends first: counts 1, 3, 2 sort to 1, 2, 3 and end up displayed as 3,
            // 2, 1, largest first.
            summaries.Sort((x, y) => x.Groups.CompareTo(y.Groups));
            
            foreach (var summary in summaries)
            {
                summary.transform.SetAsFirstSibling();
            }
        }

        /// <summary>
        /// Efficiency is a fraction shown as a percentage with one decimal: 0.8734 becomes 87.34,
        /// rounds to 87.3 and reads "87.3%" after the localized label.
        /// </summary>
        private void RefreshWorkerEfficiency()
        {
            _workEfficiencyText.text = 
               _workEfficiencyLocalizedLabel.GetLocalizedString() + ": " + 
               $"{(float)System.Math.Round(_gatheringBuildingManager.EfficiencyController.Efficiency * 100, 1)}%";
        }

        /// <summary>
        /// Rebuilds the three worker lists from the living settlers each time the building tab is
        /// opened.
        /// </summary>
        private void LoadBuildingTab()
        {
            _managementLabel.text = _config.BuildingTabLabel.GetLocalizedString();
            _unemployedWorkersList.DestroyAllRuntimeElements();
            _employedElsewhereWorkersList.DestroyAllRuntimeElements();
            _employedHereWorkersList.DestroyAllRuntimeElements();

            foreach (ISettlerAiManager element in _settlersSceneManager.AliveSettlers)
            {
                // Settlers without a workplace AI of this concrete type, flagged to ignore
                // employment, or not hireable are left off the board.
                var settler = element.Container.GetElement<IWorkplaceAiManager>() as WorkplaceAiManager;
                if (settler == null || settler.Settler.Flags.HasFlag(SettlerFlags.IGNORE_EMPLOYMENT) || !settler.Settler.CanBeHired())
                {
                    continue;
                }
                // Settlers already working here fall through both branches; they are added from
                // the building's own settler list below instead.
                if (settler.Workplace == null)
                {
                    AddSettlerElement(settler, _unemployedWorkersList, _unemployedListUIController, true);
                }
                else if (settler.Workplace != _gatheringBuildingManager)
                {
                    AddSettlerElement(settler, _employedElsewhereWorkersList, _employedElsewhereListUIController, true);
                }
            }
            
            foreach (WorkplaceAiManager settler in _gatheringBuildingManager.SettlersController.Settlers)
            {
                AddSettlerElement(settler, _employedHereWorkersList, _employedHereListUIController, false);
            }
            
            // Sorting labels and default sorting are set only after all rows exist, so the sort
            // covers every added worker.
            _unemployedListUIController.InitializeSortingLabels(_unemployedWorkersList);
            _employedHereListUIController.InitializeSortingLabels(_employedHereWorkersList);
            _employedElsewhereListUIController.InitializeSortingLabels(_employedElsewhereWorkersList);
            _unemployedListUIController.SetDefaultSorting(false);
            _employedHereListUIController.SetDefaultSorting(false);
            _employedElsewhereListUIController.SetDefaultSorting(false);
            UpdateWorkerAmount();
        }

        /// <summary>
        /// Adds one worker row: name, profession, one level per sort attribute with the building's
        /// profession attribute marked, and a click action. With p_isAssigned true the click calls
        /// AssignWorker, with false it calls UnassignWorker.
        /// </summary>
        private void AddSettlerElement(
            WorkplaceAiManager p_settlerManager,
            UiElement p_list, 
            WorkerBoardListUIController p_listController,
            bool p_isAssigned,
            bool p_listenToClick = true)
        {
            WorkerBoardSettlerReferences worker = p_list.AddRuntimeElement().GetComponent<WorkerBoardSettlerReferences>();
            worker.Name.text = p_settlerManager.Settler.BaseInfo.Name;
            // Warriors show the configured warrior profession; other workers show their
            // workplace's profession, or "-" when they have none.
            if (p_settlerManager.Settler.IsWarrior())
            {
                worker.Profession.text = _settlersSceneManager.Config.WarriorProfessionDefinition.Name;
            }
            else
            {
                worker.Profession.text = p_settlerManager.Workplace?.SettlersProfession.Name ?? "-";
            }

            // A mismatch is only logged with the panel's scene path; the loop below still fills as
            // many attributes as both sides have.
            if (worker.Attributes.Length != p_listController.SortAttributeOrder.Count)
            {
                Debug.LogError($"[{PanelReferences.PanelTransform.gameObject.GetPathOnScene()}]\n" +
                               $"Worker label attributes count ({worker.Attributes.Length}) " +
                               $"doesnt equal those set in list \"{p_listController.gameObject.name}\" " +
                               $"controller ({p_listController.SortAttributeOrder.Count})! ");
            }
            
            // Using the smaller count keeps either array from being read past its end when the row
            // prefab and the list's attribute order differ.
            for (int i = 0; i < System.Math.Min(p_listController.SortAttributeOrder.Count, worker.Attributes.Length); i++)
            {
                var currentAttribute = p_listController.SortAttributeOrder[i];

                worker.Attributes[i].Level.text = p_settlerManager.Settler.Attributes.GetAttributeLevel(currentAttribute).ToString();
                // The focus marker is on only for the attribute this building's profession uses.
                worker.Attributes[i].Focus.SetActive(currentAttribute == _gatheringBuildingManager.SettlersProfession.Attribiute);
            }


            if(p_listenToClick)
            {
                if (p_isAssigned)
                {
                    worker.Button.onClick.AddListener(() => AssignWorker(p_settlerManager, worker.transform as RectTransform));
                }
                else
                {
                    worker.Button.onClick.AddListener(() => UnassignWorker(p_settlerManager, worker.transform as RectTransform));
                }
            }
            // Keeps the "employed/maximum" counter in step as rows are added one at a time.
            UpdateWorkerAmount();
        }

        /// <summary>
        /// Moves a settler into this building. The limit check counts rows in the employed-here
        /// list, so a full building ignores the click without sound or change.
        /// </summary>
        private void AssignWorker(WorkplaceAiManager p_settlerManager, RectTransform p_element)
        {
            if (_employedHereWorkersList.RuntimeElements.Count >= _gatheringBuildingManager.Config.SettlersMaxAmount)
            {
                return;
            }

            _sfxCollection.WorkerButtonSFX?.Post(_currentCamera.gameObject);
            // A settler with a workplace came from the employed-elsewhere list and is first
            // removed from that building; one without came from the unemployed list, so the
            // matching row is destroyed.
            if(p_settlerManager.Workplace is not null)
            {
                p_settlerManager.Workplace.SettlersController.RemoveSettler(p_settlerManager);
                _employedElsewhereWorkersList.DestroyRuntimeElement(p_element);
            }
            else
            {
                _unemployedWorkersList.DestroyRuntimeElement(p_element);
            }
            _gatheringBuildingManager.SettlersController.AddSettler(p_settlerManager);
            // The new row is added with p_isAssigned false, so clicking it later unassigns the
            // worker.
            AddSettlerElement(p_settlerManager, _employedHereWorkersList, _employedHereListUIController, false);
            RefreshWorkerData();
        }

        /// <summary>
        /// Reverse of AssignWorker: removes the settler from this building and moves its row to the
        /// unemployed list, where clicking assigns again.
        /// </summary>
        private void UnassignWorker(WorkplaceAiManager p_settlerManager, RectTransform p_element)
        {
            _sfxCollection.WorkerButtonSFX?.Post(_currentCamera.gameObject);
            _gatheringBuildingManager.SettlersController.RemoveSettler(p_settlerManager);
            _employedHereWorkersList.DestroyRuntimeElement(p_element);
            AddSettlerElement(p_settlerManager, _unemployedWorkersList, _unemployedListUIController, true);
            RefreshWorkerData();
        }

        private void UpdateWorkerAmount()
        {
            // Shown as count over maximum, for example 3 rows with SettlersMaxAmount 5 reads
            // "3/5".
            _employedWorkersAmount.text = $"{_employedHereWorkersList.RuntimeElements.Count}/" + 
                                          $"{_gatheringBuildingManager.Config.SettlersMaxAmount}";
        }

        /// <summary>
        /// Efficiency is refreshed as well because it reads the building after its set of workers
        /// has changed.
        /// </summary>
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
            // Each arrow click moves the scrollbar by SCROLLBAR_ARROW_RANGE and clamps the result
            // to the scrollbar's 0 to 1 range.
            _workersScrollbar.value = Mathf.Clamp(_workersScrollbar.value + SCROLLBAR_ARROW_RANGE, 0, 1); 
        }
        
        private void ScrollDownWorkers()
        {
            _workersScrollbar.value = Mathf.Clamp(_workersScrollbar.value - SCROLLBAR_ARROW_RANGE, 0, 1); 
        }

        private void OrderToggledHandler(GatheringOrderController p_orderController)
        {
            RefreshMissingTools();
        }

        /// <summary>
        /// Rebuilds one icon per tool category the building reports as missing, each with a hover
        /// tooltip naming that category.
        /// </summary>
        private void RefreshMissingTools()
        {
            _missingToolsElement.DestroyAllRuntimeElements();
            var missingTools = _gatheringBuildingManager.GetMissingTools(1f);
            for (int i = 0; i < missingTools.Length; i++)
            {
                // Declared inside the loop so each hover handler captures its own category rather
                // than the last one.
                var missingToolCategory = missingTools[i];
                WorkplaceBoardMissingToolReferences missingTool = _missingToolsElement.AddRuntimeElement()
                    .GetComponent<WorkplaceBoardMissingToolReferences>();
                missingTool.Icon.sprite = missingToolCategory.Icon;
                missingTool.OnPointerChangeAction += (value) =>
                {
                    if(value)
                    {
                        // The configured text has a placeholder that receives the category's
                        // localized name.
                        string tooltip = string.Format(_workConfig.MissingToolsText, missingToolCategory.LocalizedName);
                        _textTooltip.TooltipReferences.Texts["Text"].text = tooltip;
                        _textTooltip.ShowTooltipAndSnapToMouse();
                    }
                    else
                    {
                        _textTooltip.HideTooltip();
                    }
                };
            }
        }

        /// <summary>
        /// Rebuilds the upgrade rows from the construction site's upgrade elements and shows the
        /// empty-list text only when there are none.
        /// </summary>
        void SetupUpgrades()
        {
            ConstructionStageElement[] persistentUpgrades = _gatheringBuildingManager.Construction.Site.GetUpgradesElements();
            _emptyUpgradeListInfo.enabled = persistentUpgrades.Length == 0;

            // Each old upgrade controller is disposed before its row is destroyed, so it can
            // release what it set up in Initialize.
            foreach (RectTransform element in _upgradesElement.RuntimeElements)
            {
                element.GetComponent<ConstructionUpgradeUiController>().Dispose();
            }
            _upgradesElement.DestroyAllRuntimeElements();

            // The database and construction manager are fetched once and shared by every upgrade
            // row.
            var largeResourcesDatabase = SceneContainer.Project.Databases.GetElement<LargeResourcesDatabaseSO>();
            var constructionSceneManager = SceneContainer.GetElement<IConstructionSceneManager>();
            foreach (var element in persistentUpgrades)
            {
                _upgradesElement.AddRuntimeElement().GetComponent<ConstructionUpgradeUiController>()
                    .Initialize(element, largeResourcesDatabase, constructionSceneManager);
            }
        }
    }
}
