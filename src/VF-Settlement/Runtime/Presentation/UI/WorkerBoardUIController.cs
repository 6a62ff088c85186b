/*
 * Runs the worker-board panel for a production building. It opens when the player starts
 * interacting with a building plate that holds a production building, and it closes on the
 * close-panel input. The panel has two tabs. The workers tab sorts living, hireable settlers into
 * three lists: unemployed, employed elsewhere and employed here. Clicking a row moves that settler
 * between the building's settler controller and the lists. The production tab shows the building's
 * unlocked order schemes, its current order queue, limit choices and hover info for items and
 * orders. The building set by InteractionStartedHandler is read by every later step, so activation
 * must follow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.Utility;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Construction.Presentation;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
	/// <summary>
	/// Panel controller whose UI references all come from PanelReferences.PanelElements by fixed
	/// index and string key. State lives in the fields below and is rebuilt on each tab selection
	/// or order change.
	/// </summary>
	public class WorkerBoardUIController : PanelController
	{
		private TextMeshProUGUI            _buildingName;
		private TextMeshProUGUI            _tabInfo;
		private WorkerBoardTabButtonController _productionButtonController;
		private WorkerBoardTabButtonController _workersButtonController;
		private UiElement                  _unemployedWorkersList;
		private WorkerBoardListUIController _unemployedListUIController;
		private UiElement                  _employedElsewhereWorkersList;
		private WorkerBoardListUIController _employedElsewhereListUIController;
		private UiElement                  _employedHereWorkersList;
		private TextMeshProUGUI            _employedWorkersAmount;
		private WorkerBoardListUIController _employedHereListUIController;
		private UiElement                  _productionItemCostList;
		private CanvasGroup                _productionItemInfoCanvasGroup;
		private UiElement                  _productionItemList;
		private UiElement                  _productionQueuedItemList;
		private UiElement                  _productionTabWorkersList;
		private TextMeshProUGUI            _productionWorkersAmount;
		private WorkerBoardListUIController _employedHereProductionListUIController;
		private Image                      _selectedItemIcon;
		private TextMeshProUGUI            _selectedItemName;
		private TextMeshProUGUI            _selectedItemDescription;
		private TextMeshProUGUI            _selectedItemValue;
		private TextMeshProUGUI            _selectedItemWeight;
		private TextMeshProUGUI            _storedAmount;
		private ScrollRect                 _scrollRect;
		private Image                      _scrollRectBackground;
		private CanvasGroup                _productionTab;
		private CanvasGroup                _workersTab;
		private UiElement                  _limitPopup;
		private TextMeshProUGUI            _limitPopupTip;
		private CanvasGroup                _productionOrderInfoCanvasGroup;
		private TextMeshProUGUI            _selectedOrderStatus;
		private Camera                     _currentCamera;
		private IInteractionPlayerManager _interactionPlayerManager;
		private IPlateInteraction         _plateInteraction;
		private ISettlersSceneManager      _settlersSceneManager;
		private IWorkStationsSceneManager  _workStationsSceneManager;
		private WorkSceneConfigSO          _workConfig;
		private IInputSceneManager         _inputSceneManager;
		private IDateTimeSceneManager      _timeManager;
		private WorkerBoardUIConfigSO      _config;
		private LocalizedString            _workEfficiencyLocalizedLabel;
		private TextMeshProUGUI            _workEfficiencyText;
		/// <summary>
		/// Production building of the current interaction. It is replaced on every qualifying
		/// interaction start and is read by almost every method, so the panel must not activate
		/// before it is set.
		/// </summary>
		private IProductionBuildingManager _workplaceObjectManager;
		/// <summary>
		/// Maps each queued order to its slot in the queue list. SetupOrderQueue replaces it
		/// wholesale, SortQueueByProgress rebuilds it in progress order, and RemoveOrder drops
		/// single entries.
		/// </summary>
		private Dictionary<ProductionOrder, WorkerBoardQueuedItemController> _orders;
		/// <summary>
		/// Last production item passed to UpdateItemInfo. RefreshProductionTab reuses it to redraw
		/// the item info while that info is visible.
		/// </summary>
		private WorkerBoardProductionItemController _currentItemController;
		private WorkerBoardUISFXCollection _sfxCollection;
		private UiElement             _upgradesElement;
		private TextMeshProUGUI       _emptyUpgradeListInfo;
		private UiElement             _missingToolsElement;
		private TextTooltipController _textTooltip;
		/// <summary>
		/// Order whose status is currently shown. It is null when none is shown, and it gates
		/// refreshes triggered by order state changes.
		/// </summary>
		private ProductionOrder       _currentlyHoveredOrder;

		public WorkerBoardUIController(
			ref PanelControllerBaseData p_baseData, WorkerBoardUIConfigSO p_config,
			LocalizedString              p_workEfficiencyLabel, WorkerBoardUISFXCollection p_sfxCollection) : base(
			ref p_baseData)
		{
			_config                  = p_config;
			_workEfficiencyLocalizedLabel = p_workEfficiencyLabel;
			_sfxCollection           = p_sfxCollection;

			_currentCamera = Camera.main;

			_workStationsSceneManager =
				SceneContainer.GetElement<IWorkStationsSceneManager>();
			_workConfig = SceneContainer.ResolveFromZenject<WorkSceneConfigSO>();

			_inputSceneManager              = SceneContainer.GetElement<IInputSceneManager>();
			// Adds a delegate that returns this panel's IsActive to the input manager's
			// EnableUiInput.
			_inputSceneManager.EnableUiInput += () => IsActive;

			// Element indices: 1 is the header, 2 the tab buttons, 3 to 5 the three worker lists,
			// 6 item info, 7 the scrollable item list, 8 production-tab workers, 9 the queue, 10
			// the tab canvas groups, 11 the limit popup, 12 order status, 13 upgrades and 14
			// missing tools. Reordering the panel's elements breaks these lookups.
			_buildingName                = PanelReferences.PanelElements[1]
				.GetReference<TextMeshProUGUI>("Building_Name");
			_tabInfo = PanelReferences.PanelElements[1]
				.GetReference<TextMeshProUGUI>("Tab_Info");

			_workEfficiencyText = PanelReferences.PanelElements[1]
				.GetReference<TextMeshProUGUI>("Work_Efficiency");

			_productionButtonController = PanelReferences.PanelElements[2]
				.GetReference<WorkerBoardTabButtonController>("Production_Button");
			_workersButtonController = PanelReferences.PanelElements[2]
				.GetReference<WorkerBoardTabButtonController>("Workers_Button");

			_unemployedWorkersList = PanelReferences.PanelElements[3];
			_unemployedListUIController = PanelReferences.PanelElements[3]
				.GetReference<WorkerBoardListUIController>("List_Controller");

			_employedElsewhereWorkersList = PanelReferences.PanelElements[4];
			_employedElsewhereListUIController = PanelReferences.PanelElements[4]
				.GetReference<WorkerBoardListUIController>("List_Controller");

			_employedHereWorkersList   = PanelReferences.PanelElements[5];
			_employedWorkersAmount = PanelReferences.PanelElements[5]
				.GetReference<TextMeshProUGUI>("Amount");
			_employedHereListUIController = PanelReferences.PanelElements[5]
				.GetReference<WorkerBoardListUIController>("List_Controller");

			_productionItemCostList = PanelReferences.PanelElements[6];
			// The alpha of this canvas group also serves as the flag for whether item info is
			// visible. RefreshProductionTab checks it.
			_productionItemInfoCanvasGroup = _productionItemCostList.Transform
				.GetComponent<CanvasGroup>();

			_productionItemList       = PanelReferences.PanelElements[7];
			_productionQueuedItemList = PanelReferences.PanelElements[9];

			_productionTabWorkersList = PanelReferences.PanelElements[8];
			_productionWorkersAmount = PanelReferences.PanelElements[8]
				.GetReference<TextMeshProUGUI>("Amount");
			_employedHereProductionListUIController = PanelReferences.PanelElements[8]
				.GetReference<WorkerBoardListUIController>("List_Controller");

			_selectedItemIcon  = PanelReferences.PanelElements[6].GetReference<Image>("Item_Icon");
			_selectedItemName  = PanelReferences.PanelElements[6]
				.GetReference<TextMeshProUGUI>("Item_Name");
			_selectedItemDescription = PanelReferences.PanelElements[6]
				.GetReference<TextMeshProUGUI>("Item_Desc");
			_selectedItemValue = PanelReferences.PanelElements[6]
				.GetReference<TextMeshProUGUI>("Item_Value");
			_selectedItemWeight = PanelReferences.PanelElements[6]
				.GetReference<TextMeshProUGUI>("Item_Weight");
			_storedAmount    = PanelReferences.PanelElements[6]
				.GetReference<TextMeshProUGUI>("Item_StoredAmount");
			_scrollRect           = PanelReferences.PanelElements[7].GetReference<ScrollRect>("Scroll_Rect");
			_scrollRectBackground = PanelReferences.PanelElements[7].GetReference<Image>("Scroll_Background");

			_productionTab = PanelReferences.PanelElements[10]
				.GetReference<CanvasGroup>("Production_Tab");
			_workersTab = PanelReferences.PanelElements[10]
				.GetReference<CanvasGroup>("Workers_Tab");

			_limitPopup = PanelReferences.PanelElements[11];
			_limitPopupTip = PanelReferences.PanelElements[11].GetReference<TextMeshProUGUI>("Tip_Text");

			_productionOrderInfoCanvasGroup =
				PanelReferences.PanelElements[12].GetReference<CanvasGroup>("Canvas_Group");
			_selectedOrderStatus = PanelReferences.PanelElements[12]
				.GetReference<TextMeshProUGUI>("Status");
			_upgradesElement   = PanelReferences.PanelElements[13];
			_missingToolsElement = PanelReferences.PanelElements[14];

			_textTooltip = Tooltips["Text (Tooltip)"];

			_emptyUpgradeListInfo = _upgradesElement
				.GetReference<TextMeshProUGUI>("Empty_List_Text");
		}

		/// <summary>
		/// Resolves the player's interaction manager plus the settler and time managers. The
		/// interaction-start subscription made here is what opens the panel.
		/// </summary>
		public override void OnStart()
		{
			_interactionPlayerManager = SceneContainer.Project.Player
				.GetElement<IInteractionPlayerManager>();
			_interactionPlayerManager.OnStartInteraction += InteractionStartedHandler;

			_settlersSceneManager = SceneContainer.GetElement<ISettlersSceneManager>();
			_timeManager          = SceneContainer.GetElement<IDateTimeSceneManager>();
		}

		/// <summary>
		/// Assumes OnStart has run, since _interactionPlayerManager and _timeManager are only
		/// assigned there. The time and scroll handlers may still be attached from the production
		/// tab, so they are removed here too.
		/// </summary>
		public override void OnDispose()
		{
			_inputSceneManager.UiInputLayout.ClosePanel.OnPerformed -= EscapeButtonClickedHandler;
			_interactionPlayerManager.OnStartInteraction            -= InteractionStartedHandler;
			_timeManager.Day.OnMinutesAdded                         -= RefreshProductionTab;

			_inputSceneManager.UiInputLayout.MouseScroll.OnPerformed -= ScrollHandler;
		}

		/// <summary>
		/// With the limit popup open, the close input only hides the popup. A second press ends the
		/// plate interaction and hides the panel.
		/// </summary>
		private void EscapeButtonClickedHandler()
		{
			if (_limitPopup.Transform.gameObject.activeInHierarchy)
			{
				_limitPopup.Transform.gameObject.SetActive(false);
				return;
			}

			_plateInteraction.FinishInteraction();
			ShowHidePanel(false, false);
		}

		/// <summary>
		/// Ignores interactions with anything other than a building plate whose building resolves
		/// as an IProductionBuildingManager.
		/// </summary>
		private void InteractionStartedHandler(IInteractableObjectManager p_interactableManager, RaycastHit p_raycastHit)
		{
			if (!(p_interactableManager is IBuildingPlateObjectManager buildingPlate)
			    || buildingPlate.GetBuilding<IProductionBuildingManager>() == null)
			{
				return;
			}

			_workplaceObjectManager = buildingPlate.GetBuilding<IProductionBuildingManager>();
			_plateInteraction       = buildingPlate.PlateInteraction;

			ShowHidePanel(true, false);
		}

		/// <summary>
		/// The production tab is selected silently, so opening the panel plays no tab sound.
		/// </summary>
		public override void PreActivationLogic()
		{
			base.PreActivationLogic();

			// Hides a popup that may have been left open on a previous opening.
			_limitPopup.Transform.gameObject.SetActive(false);

			_buildingName.text = _workplaceObjectManager.Construction.Blueprint.Name;

			SelectProductionTab(false);

			RefreshWorkerEfficiency();
		}

		/// <summary>
		/// Subscribes to the building's order events and wires the buttons. DeactivationLogic
		/// undoes both. RemoveAllListeners there clears every listener on those buttons, not just
		/// these.
		/// </summary>
		public override void ActivationLogic()
		{
			base.ActivationLogic();

			RefreshMissingTools();
			_inputSceneManager.UiInputLayout.ClosePanel.OnPerformed += EscapeButtonClickedHandler;

			_workplaceObjectManager.OrdersController.OnOrderCreated      += OrdersUpdateHandler;
			_workplaceObjectManager.OrdersController.OnOrderRemoved      += OrdersUpdateHandler;
			_workplaceObjectManager.OrdersController.OnOrderStateChanged += OrderStateChangedHandler;
			_workplaceObjectManager.OrdersController.OnOrderToolsMissing += OrderToolsMissingHandler;

			// A lambda is used because a method with an optional parameter cannot convert to a
			// parameterless listener. This call plays the tab sound through the default of true.
			_productionButtonController.Button.onClick.AddListener(() => { SelectProductionTab(); });
			_workersButtonController.Button.onClick.AddListener(SelectWorkersTab);

			// Only the three worker-tab lists get a toggle arrow handler. The production-tab
			// worker list controller is not wired here.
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

			SetupUpgrades();
			SetCursorAvailability(true);
		}

		public override void DeactivationLogic()
		{
			base.DeactivationLogic();
			_inputSceneManager.UiInputLayout.ClosePanel.OnPerformed -= EscapeButtonClickedHandler;

			_workplaceObjectManager.OrdersController.OnOrderCreated      -= OrdersUpdateHandler;
			_workplaceObjectManager.OrdersController.OnOrderRemoved      -= OrdersUpdateHandler;
			_workplaceObjectManager.OrdersController.OnOrderStateChanged -= OrderStateChangedHandler;
			_workplaceObjectManager.OrdersController.OnOrderToolsMissing -= OrderToolsMissingHandler;

			_productionButtonController.Button.onClick.RemoveAllListeners();
			_workersButtonController.Button.onClick.RemoveAllListeners();

			_unemployedListUIController.ToggleArrow.onClick.RemoveAllListeners();
			_employedElsewhereListUIController.ToggleArrow.onClick.RemoveAllListeners();
			_employedHereListUIController.ToggleArrow.onClick.RemoveAllListeners();

			// Both tabs are hidden and made non-interactive. They stay so until PreActivationLogic
			// selects the production tab again.
			_productionTab.alpha        = 0f;
			_productionTab.blocksRaycasts = false;
			_workersTab.alpha = 0f;
			_workersTab.blocksRaycasts = false;

			_textTooltip.HideTooltip();
			SetCursorAvailability(false);
		}

		private void PlayListToggleSFX()
		{
			_sfxCollection.ToggleListButtonSFX?.Post(_currentCamera.gameObject);
		}

		/// <summary>
		/// Switches the visible tab and rebuilds every worker list from scratch each time it is
		/// selected.
		/// </summary>
		private void SelectWorkersTab()
		{
			_sfxCollection.TabButtonSFX?.Post(_currentCamera.gameObject);

			_productionTab.alpha          = 0f;
			_productionTab.blocksRaycasts = false;
			_workersTab.alpha = 1f;
			_workersTab.blocksRaycasts = true;

			_tabInfo.text = _config.BuildingTabInfo.GetLocalizedString();

			ToggleButtonSelection(_workersButtonController);
			LoadWorkersData();
		}

		private void SelectProductionTab(bool p_playSFX = true)
		{
			if (p_playSFX)
			{
				_sfxCollection.TabButtonSFX?.Post(_currentCamera.gameObject);
			}

			_productionTab.alpha          = 1f;
			_productionTab.blocksRaycasts = true;
			_workersTab.alpha = 0f;
			_workersTab.blocksRaycasts = false;

			_tabInfo.text = _config.ProductionTabInfo.GetLocalizedString();

			ToggleButtonSelection(_productionButtonController);
			LoadProductionData();
		}

		/// <summary>
		/// Both tab buttons are told which button was chosen, so the outgoing and incoming buttons
		/// update in one step.
		/// </summary>
		private void ToggleButtonSelection(WorkerBoardTabButtonController p_buttonController)
		{
			_productionButtonController.SelectButton(p_buttonController);
			_workersButtonController.SelectButton(p_buttonController);
		}

		private void LoadWorkersData()
		{
			_unemployedWorkersList.DestroyAllRuntimeElements();
			_employedElsewhereWorkersList.DestroyAllRuntimeElements();
			_employedHereWorkersList.DestroyAllRuntimeElements();

			// Mouse scrolling applies only to the production item list, so the scroll handler is
			// detached on the workers tab.
			_inputSceneManager.UiInputLayout.MouseScroll.OnPerformed -= ScrollHandler;

			// A settler is listed only if its workplace manager is a WorkplaceAiManager, it lacks
			// IGNORE_EMPLOYMENT and CanBeHired is true. Settlers already working here are skipped
			// by this loop and added from the building's own settler list below.
			foreach (ISettlerAiManager settlerManager in _settlersSceneManager.AliveSettlers)
			{
				if (!(settlerManager.Container.GetElement<IWorkplaceAiManager>() is WorkplaceAiManager settler))
				{
					continue;
				}

				if (settler.Settler.Flags.HasFlag(SettlerFlags.IGNORE_EMPLOYMENT))
				{
					continue;
				}

				if (!settler.Settler.CanBeHired())
				{
					continue;
				}

				if (settler.Workplace == null)
				{
					AddSettlerElement(settler,
						_unemployedWorkersList,
						_unemployedListUIController, true);
				}
				else if (settler.Workplace != _workplaceObjectManager)
				{
					AddSettlerElement(settler, _employedElsewhereWorkersList,
						_employedElsewhereListUIController, true);
				}
			}

			// Rows for this building come straight from its settler controller, without the
			// hireability filters above.
			foreach (WorkplaceAiManager worker in _workplaceObjectManager.SettlersController.Settlers)
			{
				AddSettlerElement(worker, _employedHereWorkersList,
					_employedHereListUIController, false);
			}

			// Sorting labels are set up only after all rows exist, and default sorting is then
			// applied to those rows.
			_unemployedListUIController.InitializeSortingLabels(_unemployedWorkersList);
			_employedHereListUIController.InitializeSortingLabels(_employedHereWorkersList);
			_employedElsewhereListUIController.InitializeSortingLabels(_employedElsewhereWorkersList);

			_unemployedListUIController.SetDefaultSorting(false);
			_employedHereListUIController.SetDefaultSorting(false);
			_employedElsewhereListUIController.SetDefaultSorting(false);
		}

		/// <summary>
		/// Builds one settler row. When p_isAssigned is true, clicking the row calls AssignWorker;
		/// when it is false, the click calls UnassignWorker. Unemployed, employed-elsewhere and
		/// production-tab rows pass true. Employed-here rows pass false.
		/// </summary>
		private void AddSettlerElement(WorkplaceAiManager p_settlerManager, UiElement p_list,
			WorkerBoardListUIController                        p_listController, bool p_isAssigned)
		{
			WorkerBoardSettlerReferences worker =
				p_list.AddRuntimeElement().GetComponent<WorkerBoardSettlerReferences>();

			worker.Name.text = p_settlerManager.Settler.BaseInfo.Name;

			if (p_settlerManager.Settler.IsWarrior())
			{
				worker.Profession.text = _settlersSceneManager.Config.WarriorProfessionDefinition.Name;
			}
			else
			{
				// Non-warriors show their current workplace's profession name, or an empty string
				// when they have no workplace.
				worker.Profession.text = p_settlerManager.Workplace?.SettlersProfession.Name ?? "";
			}

			// A count mismatch is only logged. The loop below fills the smaller of the two counts.
			// For example, 5 attribute labels with 4 sort attributes fill labels 0 to 3 and leave
			// label 4 untouched.
			if (worker.Attributes.Length != p_listController.SortAttributeOrder.Count)
			{
				Debug.LogError($"[{PanelReferences.PanelTransform.gameObject.GetPathOnScene()}]\n" +
				               $"Worker label attributes count ({worker.Attributes.Length}) " +
				               $"doesnt equal those set in list \"{p_listController.gameObject.name}\" controller " +
				               $"({p_listController.SortAttributeOrder.Count})! ");
			}

			for (int i = 0; i < Math.Min(p_listController.SortAttributeOrder.Count, worker.Attributes.Length); i++)
			{
				SettlerAttributeDefinitionSO attribute = p_listController.SortAttributeOrder[i];
				worker.Attributes[i].Level.text =
					p_settlerManager.Settler.Attributes.GetAttributeLevel(attribute).ToString();
				// Marks the attribute that this building's profession relies on, so the relevant
				// level stands out in each row.
				worker.Attributes[i].Focus.SetActive(attribute == _workplaceObjectManager.SettlersProfession.Attribiute);
			}

			if (p_isAssigned)
			{
				// Each closure captures this row's transform, so the click handler can destroy
				// exactly this row when the settler moves.
				worker.Button.onClick.AddListener(() =>
				{
					AssignWorker(p_settlerManager, (RectTransform)worker.transform);
				});
			}
			else
			{
				worker.Button.onClick.AddListener(() =>
				{
					UnassignWorker(p_settlerManager, (RectTransform)worker.transform);
				});
			}

			// Counters are refreshed after every added row, so they follow the row counts in the
			// lists.
			UpdateWorkerAmount();
		}

		/// <summary>
		/// Returns without sound if the settler already works here, or if the employed-here list
		/// already holds SettlersMaxAmount rows. For example, with a maximum of 3 and 3 rows, the
		/// click does nothing. Production-tab rows also land here and hit the first guard.
		/// </summary>
		private void AssignWorker(WorkplaceAiManager p_settlerManager, RectTransform p_element)
		{
			if (p_settlerManager.Workplace == _workplaceObjectManager
			    || _employedHereWorkersList.RuntimeElements.Count >= _workplaceObjectManager.Config.SettlersMaxAmount)
				return;

			_sfxCollection.WorkerButtonSFX?.Post(_currentCamera.gameObject);

			// A settler employed elsewhere is first removed from that building's controller before
			// being added here, so it is never on two controllers at once.
			if (p_settlerManager.Workplace != null)
			{
				p_settlerManager.Workplace.SettlersController.RemoveSettler(p_settlerManager);
				_employedElsewhereWorkersList.DestroyRuntimeElement(p_element);
			}
			else
			{
				_unemployedWorkersList.DestroyRuntimeElement(p_element);
			}

			_workplaceObjectManager.SettlersController.AddSettler(p_settlerManager);
			// The new employed-here row is wired to UnassignWorker, because it passes false.
			AddSettlerElement(p_settlerManager, _employedHereWorkersList, _employedHereListUIController, false);

			RefreshWorkerData();
		}

		/// <summary>
		/// An unassigned settler always moves to the unemployed list, whatever list it came from
		/// originally.
		/// </summary>
		private void UnassignWorker(WorkplaceAiManager p_settlerManager, RectTransform p_element)
		{
			_sfxCollection.WorkerButtonSFX?.Post(_currentCamera.gameObject);

			_workplaceObjectManager.SettlersController.RemoveSettler(p_settlerManager);
			_employedHereWorkersList.DestroyRuntimeElement(p_element);

			AddSettlerElement(p_settlerManager, _unemployedWorkersList,
				_unemployedListUIController, true);

			RefreshWorkerData();
		}

		/// <summary>
		/// Both counters read row count over the building's maximum, for example "2/4". The
		/// production-tab count uses that tab's own list, which only changes when the tab reloads.
		/// </summary>
		private void UpdateWorkerAmount()
		{
			_employedWorkersAmount.text = $"{_employedHereWorkersList.RuntimeElements.Count}/" +
			                              $"{_workplaceObjectManager.Config.SettlersMaxAmount}";
			_productionWorkersAmount.text = $"{_productionTabWorkersList.RuntimeElements.Count}/" +
			                                $"{_workplaceObjectManager.Config.SettlersMaxAmount}";
		}

		/// <summary>
		/// Recomputes efficiency after a hire or release and re-sorts the three worker-tab lists.
		/// The production-tab list is not re-sorted here.
		/// </summary>
		private void RefreshWorkerData()
		{
			RefreshWorkerEfficiency();

			_unemployedListUIController.UpdateSlotsWithCurrentSorting();
			_employedElsewhereListUIController.UpdateSlotsWithCurrentSorting();
			_employedHereListUIController.UpdateSlotsWithCurrentSorting();
		}

		/// <summary>
		/// Rebuilds the whole production tab: item list, order queue and production-tab worker
		/// rows.
		/// </summary>
		private void LoadProductionData()
		{
			_productionItemCostList.DestroyAllRuntimeElements();
			_productionItemList.DestroyAllRuntimeElements();
			_productionTabWorkersList.DestroyAllRuntimeElements();

			// Removing before adding keeps exactly one subscription, however often the tab is
			// reselected. The time subscription stays attached after the panel closes until
			// OnDispose.
			_timeManager.Day.OnMinutesAdded                          -= RefreshProductionTab;
			_timeManager.Day.OnMinutesAdded                          += RefreshProductionTab;
			_inputSceneManager.UiInputLayout.MouseScroll.OnPerformed -= ScrollHandler;
			_inputSceneManager.UiInputLayout.MouseScroll.OnPerformed += ScrollHandler;

			// Both hover panels start hidden until the pointer enters an item or an order.
			HideItemInfo();
			HideOrderStatus();

			foreach (KeyValuePair<ProductionOrderSchemeSO, ProductionLimit> scheme in _workplaceObjectManager
				         .OrderSchemes)
			{
				// A scheme is hidden if any one of its output items is locked at the work
				// stations.
				if (scheme.Key.OutputResources.ItemsReferences.Any(itemRef =>
					    _workStationsSceneManager.IsItemLocked(itemRef.ItemScheme)))
				{
					continue;
				}

				WorkerBoardProductionItemController item = _productionItemList.AddRuntimeElement()
					.GetComponent<WorkerBoardProductionItemController>();

				item.UpdateValues(scheme.Key, _textTooltip);
				item.SetLimit(scheme.Value.LimitType, scheme.Value.LimitAmount);
				item.InputSceneManager = _inputSceneManager;

				// The closures capture this iteration's scheme and item, so each button queues or
				// limits its own scheme.
				item.OnOrderAddInvoked += () => { QueueOrderFromScheme(scheme.Key, item); };
				item.OnLimitPopupInvoked += () => { ShowLimitSelectionPopup(scheme.Key, item); };

				// Limits chosen on an item are written back to the building's OrderSchemes through
				// SaveLimit.
				item.OnLimitSet          += SaveLimit;
				item.OnMouseOver         += UpdateItemInfo;
				item.OnMouseExit         += HideItemInfo;
				item.OnMouseClick        += () => { _sfxCollection.SelectButtonSFX?.Post(_currentCamera.gameObject); };
			}

			SetupOrderQueue();

			// Production-tab rows are built with true, so a click there goes to AssignWorker and
			// stops at its already-employed-here guard.
			foreach (WorkplaceAiManager settler in _workplaceObjectManager.SettlersController.Settlers)
			{
				AddSettlerElement(settler, _productionTabWorkersList,
					_employedHereProductionListUIController, true);
			}

			_employedHereProductionListUIController.InitializeSortingLabels(_productionTabWorkersList);
			_employedHereProductionListUIController.SetDefaultSorting(false);

			UpdateWorkerAmount();
		}

		/// <summary>
		/// Any order creation or removal rebuilds the whole queue rather than patching a single
		/// slot.
		/// </summary>
		private void OrdersUpdateHandler(ProductionOrder p_order)
		{
			SetupOrderQueue();
		}

		/// <summary>
		/// Missing tools are recomputed whenever an order reports missing tools or changes state.
		/// </summary>
		private void OrderToolsMissingHandler(ProductionOrder p_order)
		{
			RefreshMissingTools();
		}

		private void OrderStateChangedHandler(ProductionOrder p_order, ProductionOrderState p_state)
		{
			RefreshMissingTools();
		}

		/// <summary>
		/// Passes true so a state change only refreshes the status text when that order is the one
		/// being hovered.
		/// </summary>
		private void QueuedOrderStateChangedHandler(ProductionOrder p_order, ProductionOrderState p_state)
		{
			ShowOrderStatus(p_order, true);
		}

		/// <summary>
		/// Old slots are destroyed and the map is replaced before re-queueing. This keeps
		/// QueueOrder's dictionary Add from meeting a key left over from an earlier build.
		/// </summary>
		private void SetupOrderQueue()
		{
			_productionQueuedItemList.DestroyAllRuntimeElements();
			_orders = new Dictionary<ProductionOrder, WorkerBoardQueuedItemController>();

			foreach (ProductionOrder order in _workplaceObjectManager.OrdersController.Orders)
			{
				QueueOrder(order);
			}

			SortQueueByProgress();
		}

		/// <summary>
		/// Creates a new order limited to an amount of 1 for the item's scheme. Its slot appears
		/// through the OnOrderCreated handler, which rebuilds the queue.
		/// </summary>
		private void QueueOrderFromScheme(ProductionOrderSchemeSO p_scheme,
			WorkerBoardProductionItemController                   p_itemController)
		{
			_workplaceObjectManager.OrdersController.CreateOrder(p_scheme,
				new ProductionAmountOrderLimit(_workplaceObjectManager, p_itemController.Scheme, 1), true);
		}

		/// <summary>
		/// Schemes missing from OrderSchemes are ignored. ProductionLimit is set in place through
		/// the indexer, which compiles only because ProductionLimit is a reference type.
		/// </summary>
		private void SaveLimit(ProductionOrderSchemeSO p_scheme, ProductionOrderLimitType p_limitType,
			int                                         p_limitAmount)
		{
			if (_workplaceObjectManager.OrderSchemes.ContainsKey(p_scheme))
			{
				_workplaceObjectManager.OrderSchemes[p_scheme].LimitType   = p_limitType;
				_workplaceObjectManager.OrderSchemes[p_scheme].LimitAmount = p_limitAmount;
			}
		}

		/// <summary>
		/// The fill is 1 minus progress, so a new order starts full and empties as it advances. For
		/// example, progress 0.25 gives a fill of 0.75.
		/// </summary>
		private void QueueOrder(ProductionOrder p_order)
		{
			RectTransform item = _productionQueuedItemList.AddRuntimeElement();
			WorkerBoardQueuedItemController itemController = item.GetComponent<WorkerBoardQueuedItemController>();
			itemController.InitializeQueueSlot(
				p_order.Scheme.GetIcon(),
				1f - p_order.Progress,
				p_order.Limit);

			itemController.OnClicked            += () => { CancelOrder(p_order, item); };
			itemController.OnPointerEnterAction += () => { ShowOrderStatus(p_order, false); };
			itemController.OnPointerExitAction  += HideOrderStatus;

			// Removing before adding keeps one handler per order when the queue is rebuilt
			// repeatedly for the same orders.
			p_order.OnOrderStateChanged -= QueuedOrderStateChangedHandler;
			p_order.OnOrderStateChanged += QueuedOrderStateChangedHandler;

			p_order.OnOrderFinished -= RemoveOrder;
			p_order.OnOrderFinished += RemoveOrder;

			// Dictionary.Add throws on a duplicate key, so each order may be queued only once per
			// rebuild.
			_orders.Add(p_order, itemController);
		}

		/// <summary>
		/// Runs on every minutes-added tick. It updates every slot's fill, re-sorts the queue and
		/// redraws the hovered item's info if that info is visible.
		/// </summary>
		private void RefreshProductionTab(byte p_minutes)
		{
			foreach (KeyValuePair<ProductionOrder, WorkerBoardQueuedItemController> order in _orders)
			{
				order.Value.UpdateFill(1f - order.Key.Progress);
			}

			SortQueueByProgress();

			if (Mathf.Approximately(_productionItemInfoCanvasGroup.alpha, 1f))
			{
				UpdateItemInfo(_currentItemController);
			}
		}

		/// <summary>
		/// Orders are ordered by ascending progress, and each slot's sibling index follows that
		/// order. For example, progresses 0.6, 0.1 and 0.3 become siblings 0.1, 0.3, 0.6, so the
		/// least advanced order shows first.
		/// </summary>
		private void SortQueueByProgress()
		{
			_orders = _orders.OrderBy(x => x.Key.Progress)
				.ToDictionary(x => x.Key, x => x.Value);
			for (int i = 0; i < _orders.Count; i++)
			{
				_orders.ElementAt(i).Value.transform.SetSiblingIndex(i);
			}
		}

		/// <summary>
		/// Hooked to OnOrderFinished and called by CancelOrder. The ContainsKey check makes a
		/// second call for the same order harmless. The status panel is hidden either way.
		/// </summary>
		private void RemoveOrder(ProductionOrder p_order)
		{
			HideOrderStatus();
			if (_orders.ContainsKey(p_order))
			{
				_productionQueuedItemList.DestroyRuntimeElement((RectTransform)_orders[p_order].transform);
				_orders.Remove(p_order);
			}
		}

		/// <summary>
		/// The order is removed from the building first. Its OnOrderRemoved event then also
		/// rebuilds the queue while the panel is active.
		/// </summary>
		private void CancelOrder(ProductionOrder p_order, RectTransform p_item)
		{
			_sfxCollection.CancelButtonSFX?.Post(_currentCamera.gameObject);

			_workplaceObjectManager.OrdersController.RemoveOrder(p_order);
			RemoveOrder(p_order);
		}

		/// <summary>
		/// Hover calls (false) always show the order and record it as hovered. State-change calls
		/// (true) only refresh when some order is hovered and it is this one.
		/// </summary>
		private void ShowOrderStatus(ProductionOrder p_order, bool p_isOnStatusChange)
		{
			if (p_isOnStatusChange && _currentlyHoveredOrder == null)
			{
				return;
			}

			if (p_isOnStatusChange && _currentlyHoveredOrder != null && p_order != _currentlyHoveredOrder)
			{
				return;
			}

			_currentlyHoveredOrder = p_order;

			HideItemInfo();
			_productionOrderInfoCanvasGroup.alpha = 1f;

			// States without a case leave the previous status text unchanged.
			switch (p_order.State)
			{
				default:
					break;
				case ProductionOrderState.None:
					_selectedOrderStatus.text = _config.AwaitingProductionLabel.GetLocalizedString();
					break;
				case ProductionOrderState.RefillResources:
					_selectedOrderStatus.text = _config.ReplenishingResourcesLabel.GetLocalizedString();
					break;
				case ProductionOrderState.Started:
					_selectedOrderStatus.text = _config.InProgressLabel.GetLocalizedString();
					break;
			}
		}

		/// <summary>
		/// Clearing the hovered order also stops later state-change refreshes from reopening the
		/// status panel.
		/// </summary>
		private void HideOrderStatus()
		{
			_productionOrderInfoCanvasGroup.alpha = 0f;
			_currentlyHoveredOrder                = null;
		}

		private void HideItemInfo()
		{
			_productionItemInfoCanvasGroup.alpha = 0f;
		}

		/// <summary>
		/// Called on hover with an item, or by the time tick with the stored item. A null item
		/// hides the info. Showing item info hides order status, so only one of the two panels
		/// shows at a time.
		/// </summary>
		private void UpdateItemInfo(WorkerBoardProductionItemController p_itemController)
		{
			if (p_itemController != _currentItemController)
			{
				_currentItemController = p_itemController;
			}

			if (_currentItemController == null)
			{
				_productionItemInfoCanvasGroup.alpha = 0f;
				return;
			}

			_productionItemInfoCanvasGroup.alpha = 1f;
			HideOrderStatus();

			_productionItemCostList.DestroyAllRuntimeElements();

			ProductionOrderSchemeSO itemScheme = _currentItemController.Scheme;
			_selectedItemName.text  = itemScheme.GetName();
			_selectedItemIcon.sprite = itemScheme.GetIcon();
			_selectedItemDescription.text = itemScheme.GetDescription();
			// Value, weight and stored amount each use the scheme's first output item, or else its
			// first large resource, or else 0.
			_selectedItemValue.text       = GetResourceValue(itemScheme).ToString();
			_selectedItemWeight.text      = GetResourceWeight(itemScheme).ToString();
			_storedAmount.text = $"{GetResourceStoredAmount(itemScheme)}";
		}

		/// <summary>
		/// Efficiency is multiplied by 100 and rounded to one decimal. For example, 0.8734 becomes
		/// 87.34 and displays as 87.3%.
		/// </summary>
		private void RefreshWorkerEfficiency()
		{
			_workEfficiencyText.text = $"{_workEfficiencyLocalizedLabel.GetLocalizedString()}: " +
			                           $"{(float)Math.Round(_workplaceObjectManager.EfficiencyController.Efficiency * 100f, 1)}%";
		}

		/// <summary>
		/// Scrolls the item list by hand, but only when the pointer is over the list's background
		/// image.
		/// </summary>
		private void ScrollHandler(float p_value)
		{
			// Raycasts every UI object under the mouse and looks for the scroll background among
			// the hits.
			List<RaycastResult> results = new List<RaycastResult>(32);

			PointerEventData eventData = new PointerEventData(EventSystem.current)
			{
				position = Mouse.current.position.ReadValue()
			};

			EventSystem.current.RaycastAll(eventData, results);

			for (int i = 0; i < results.Count; i++)
			{
				if (results[i].gameObject != _scrollRectBackground.gameObject)
				{
					continue;
				}

				// The offset is value times sensitivity times -0.1. For example, a value of 120
				// with sensitivity 1 shifts content y by -12. The normalized position is then
				// clamped to 0..1 so the content cannot scroll past its ends.
				_scrollRect.content.anchoredPosition += new Vector2(0, p_value * _config.ScrollRectSensitivity * -0.1f);
				_scrollRect.verticalNormalizedPosition =
					Mathf.Clamp01(_scrollRect.verticalNormalizedPosition);

				return;
			}
		}

		/// <summary>
		/// Returns the building's available amount of the first output item, or else the
		/// large-resource amount of the first large resource's type, or else 0.
		/// </summary>
		private int GetResourceStoredAmount(ProductionOrderSchemeSO p_orderScheme)
		{
			ItemReference itemRef = p_orderScheme.OutputResources.GetFirstItem();
			if (itemRef != null)
			{
				return _workplaceObjectManager.GetAvailableItemAmount(itemRef);
			}

			LargeResourceReference largeResourceRef = p_orderScheme.OutputResources.GetFirstLargeResource();
			if (largeResourceRef != null)
			{
				return _workplaceObjectManager.LargeResourcesController.GetAmount(largeResourceRef.Type);
			}

			return 0;
		}

		private float GetResourceValue(ProductionOrderSchemeSO p_orderScheme)
		{
			ItemReference itemRef = p_orderScheme.OutputResources.GetFirstItem();
			if (itemRef != null)
			{
				return itemRef.ItemScheme.GetValue();
			}

			LargeResourceReference largeResourceRef = p_orderScheme.OutputResources.GetFirstLargeResource();
			if (largeResourceRef != null)
			{
				return largeResourceRef.Type.ConvencionalValue;
			}

			return 0;
		}

		private float GetResourceWeight(ProductionOrderSchemeSO p_orderScheme)
		{
			ItemReference itemRef = p_orderScheme.OutputResources.GetFirstItem();
			if (itemRef != null)
			{
				return itemRef.ItemScheme.Data.Weight;
			}

			LargeResourceReference largeResourceRef = p_orderScheme.OutputResources.GetFirstLargeResource();
			if (largeResourceRef != null)
			{
				return largeResourceRef.Type.Weight;
			}

			return 0;
		}

		/// <summary>
		/// Rebuilds the options on each open, in this order: no production (amount 0), each count
		/// limit, each percentage limit, then infinite (amount 1). The tip text is cleared first so
		/// no old tip lingers.
		/// </summary>
		private void ShowLimitSelectionPopup(ProductionOrderSchemeSO p_scheme,
			WorkerBoardProductionItemController                      p_itemController)
		{
			ResetTip();
			_limitPopup.DestroyAllRuntimeElements();
			_limitPopup.Transform.gameObject.SetActive(true);

			AddOption(p_scheme, 0, ProductionOrderLimitType.NoProduction, _config.UnlimitedTip, p_itemController);

			foreach (int limitValue in _config.CountLimits)
			{
				AddOption(p_scheme, limitValue, ProductionOrderLimitType.Amount, _config.CountLimitTip,
					p_itemController);
			}

			foreach (int percentage in _config.PercentageLimits)
			{
				AddOption(p_scheme, percentage, ProductionOrderLimitType.Percentage, _config.PercentageLimitTip,
					p_itemController);
			}

			AddOption(p_scheme, 1, ProductionOrderLimitType.Infinite, _config.InfinityTip, p_itemController);
		}

		/// <summary>
		/// Reuses the queued-order slot prefab as an option, with a fill of 0. Hovering shows the
		/// option's tip, and leaving clears it.
		/// </summary>
		private void AddOption(ProductionOrderSchemeSO p_scheme, int p_limitAmount,
			ProductionOrderLimitType                   p_limitType, LocalizedString p_tip,
			WorkerBoardProductionItemController        p_itemController)
		{
			WorkerBoardQueuedItemController item = _limitPopup.AddRuntimeElement()
				.GetComponent<WorkerBoardQueuedItemController>();

			item.InitializeOptionSlot(p_scheme.GetIcon(), 0f, p_limitAmount, p_limitType);
			item.OnPointerEnterAction += () => { ShowTip(p_tip); };
			item.OnPointerExitAction  += ResetTip;
			item.OnClicked            += () => { SetSchemeLimitOption(p_itemController, p_limitType, p_limitAmount); };
		}

		/// <summary>
		/// Hands the choice to the item controller and closes the popup. The building's copy is
		/// updated through SaveLimit, which LoadProductionData subscribed to that controller's
		/// OnLimitSet.
		/// </summary>
		private void SetSchemeLimitOption(WorkerBoardProductionItemController p_itemController,
			ProductionOrderLimitType                                       p_limitType, int p_limitAmount)
		{
			_sfxCollection.SelectButtonSFX?.Post(_currentCamera.gameObject);

			p_itemController.SetLimit(p_limitType, p_limitAmount);
			_limitPopup.Transform.gameObject.SetActive(false);
		}

		private void ShowTip(LocalizedString p_text)
		{
			_limitPopupTip.text = p_text.GetLocalizedString();
		}

		private void ResetTip()
		{
			_limitPopupTip.text = "";
		}

		/// <summary>
		/// Rebuilds the missing-tool icons from the building's current state. With no building set,
		/// the list is left empty.
		/// </summary>
		private void RefreshMissingTools()
		{
			_missingToolsElement.DestroyAllRuntimeElements();

			// An implicit conversion, so a null building gives a null tool controller here.
			IWorkplaceToolsControllable toolController = _workplaceObjectManager;

			if (toolController == null)
			{
				return;
			}

			ItemCategorySO[] missingTools = toolController.GetMissingTools(1f);

			for (int i = 0; i < missingTools.Length; i++)
			{
				ItemCategorySO              missingToolCategory = missingTools[i];
				WorkplaceBoardMissingToolReferences toolRef =
					_missingToolsElement.AddRuntimeElement().GetComponent<WorkplaceBoardMissingToolReferences>();

				toolRef.Icon.sprite = missingToolCategory.Icon;

				// Each icon's handler captures its own category, so hovering an icon fills the
				// tooltip with that category's name. Leaving the icon hides the tooltip.
				toolRef.OnPointerChangeAction += value =>
				{
					if (value)
					{
						string tooltipText = string.Format(_workConfig.MissingToolsText,
							missingToolCategory.LocalizedName);
						_textTooltip.TooltipReferences.Texts["Text"].text = tooltipText;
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
		/// Existing upgrade rows are disposed before being destroyed, and then one row is created
		/// per upgrade element of the construction site.
		/// </summary>
		private void SetupUpgrades()
		{
			ConstructionStageElement[] upgrades = _workplaceObjectManager.Construction.Site.GetUpgradesElements();
			// The empty-list text shows only when the site has no upgrades.
			_emptyUpgradeListInfo.enabled = upgrades.Length <= 0;

			foreach (RectTransform runtimeElement in _upgradesElement.RuntimeElements)
			{
				runtimeElement.GetComponent<ConstructionUpgradeUiController>().Dispose();
			}

			_upgradesElement.DestroyAllRuntimeElements();

			LargeResourcesDatabaseSO largeResourcesDatabase =
				SceneContainer.Project.Databases.GetElement<LargeResourcesDatabaseSO>();

			IConstructionSceneManager constructionSceneManager =
				SceneContainer.GetElement<IConstructionSceneManager>();

			foreach (ConstructionStageElement element in upgrades)
			{
				_upgradesElement.AddRuntimeElement().GetComponent<ConstructionUpgradeUiController>()
					.Initialize(element, largeResourcesDatabase, constructionSceneManager);
			}
		}
	}
}
