/*
 * Holds the extraction board controller's state and builds it. The state covers UI references for
 * the building and production tabs, the worker lists with their scroll arrows, the tier lists,
 * upgrades, summary and tooltips, plus scene services. The constructor stores the passed config,
 * efficiency label and sound collection. It caches the main camera, resolves the work config, time
 * and input managers from SceneContainer, and ties UI input to whether this panel is active.
 */
using System.Collections.Generic;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class ExtractionBoardUIController
    {
        /// <summary>
        /// A Unity Scrollbar value runs from 0 to 1, so 0.1 is one tenth of that range.
        /// </summary>
        private const float SCROLLBAR_ARROW_RANGE = 0.1f;

        private TextMeshProUGUI _managementLabel;
        private TextMeshProUGUI _buildingNameLabel;
        private CanvasGroup _buildingTab;
        private CanvasGroup _productionTab;
        private ExtractionBoardTabButtonController _tabBuildingBtn;
        private ExtractionBoardTabButtonController _tabProductionBtn;
        private TextMeshProUGUI _workEfficiencyText;
        private TextMeshProUGUI _productionButtonLabel;
        private Button _workersUpNavigationArrow;
        private Button _workersDownNavigationArrow;
        private Scrollbar _workersScrollbar;
        private UiElement _unemployedWorkersList;
        private WorkerBoardListUIController _unemployedListUIController;
        private UiElement _employedElsewhereWorkersList;
        private WorkerBoardListUIController _employedElsewhereListUIController;
        private UiElement _employedHereWorkersList;
        private TextMeshProUGUI _employedWorkersAmount;
        private WorkerBoardListUIController _employedHereListUIController;
        private UiElement _tierIList;
        private UiElement _tierIIList;
        private UiElement _tierIIIList;
        private TextMeshProUGUI _productionHeader;
        private TextMeshProUGUI _timeUntilHarvest;
        private UiElement _upgradesElement;
        private TextMeshProUGUI _emptyUpgradeListInfo;
        private UiElement _summaryItemsElement;
        private UiElement _missingToolsElement;
        private TextTooltipController _textTooltip;
        private Camera _currentCamera;
        private IInteractionPlayerManager _interactionPlayerManager;
        private ISettlersSceneManager _settlersSceneManager;
        private WorkSceneConfigSO _workConfig;
        private IInputSceneManager _inputSceneManager;
        private IDateTimeSceneManager _timeManager;
        private ExtractionBoardUIConfigSO _config;
        private LocalizedString _workEfficiencyLocalizedLabel;
        private LocalizedString _currentProductionButtonLabel;
        private LocalizedString _currentProductionManagementLabel;
        private ExtractionBoardUISFXCollection _sfxCollection;
        private IGatheringBuildingManager _gatheringBuildingManager;
        private List<ExtractionBoardItemUIController> _currentControllers;
        /// <summary>
        /// Six-digit RGB hex colour written without a leading '#'.
        /// </summary>
        private readonly string _timeColor = "E8C170";

        /// <summary>
        /// Private setter, so only this class replaces it; the constructor fills it by looking the
        /// tooltip up by name in Tooltips.
        /// </summary>
        private TooltipController ItemsListTooltip { get; set; }

        /// <summary>
        /// The base data is forwarded by reference, so any change the base constructor makes to it
        /// is visible to the caller.
        /// </summary>
        public ExtractionBoardUIController(ref PanelControllerBaseData p_baseData, ExtractionBoardUIConfigSO p_config,
            LocalizedString p_workEfficiencyLabel, ExtractionBoardUISFXCollection p_sfxCollection) : base(ref p_baseData)
        {
            _config = p_config;
            _workEfficiencyLocalizedLabel = p_workEfficiencyLabel;
            _sfxCollection = p_sfxCollection;

            // Camera.main is read only once here, so a later change of main camera is not seen,
            // and it is null when no camera is tagged MainCamera.
            _currentCamera = Camera.main;

            // The work config is resolved through Zenject while the managers come from GetElement,
            // so each must be available through its own lookup when this runs.
            _workConfig = SceneContainer.ResolveFromZenject<WorkSceneConfigSO>();
            _timeManager = SceneContainer.GetElement<IDateTimeSceneManager>();

            _inputSceneManager = SceneContainer.GetElement<IInputSceneManager>();
            // The lambda reads IsActive each time the input manager invokes it, so the answer
            // follows the panel's current state; the subscription also keeps this controller
            // referenced by the input manager.
            _inputSceneManager.EnableUiInput += () => IsActive;

            ItemsListTooltip = Tooltips["Items_List (Tooltip)"];
        }
    }
}
