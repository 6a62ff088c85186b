/*
 * Holds the well board controller's state: its building tab, the worker lists with scroll arrows
 * and an employed count, the upgrade list, a tooltip, and scene managers. It mirrors the
 * extraction board's worker section but has no production tab, tier lists, config or date-time
 * service.
 */
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class WellBoardUIController
    {
        /// <summary>
        /// Same one-tenth step of a Unity Scrollbar's 0 to 1 range as the extraction board uses.
        /// </summary>
        private const float SCROLLBAR_ARROW_RANGE = 0.1f;

        private TextMeshProUGUI _buildingNameLabel;
        private CanvasGroup _buildingTab;
        private TextMeshProUGUI _workEfficiencyText;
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
        private UiElement _upgradesElement;
        private TextMeshProUGUI _emptyUpgradeListInfo;
        private Camera _currentCamera;
        private IInteractionPlayerManager _interactionPlayerManager;
        private ISettlersSceneManager _settlersSceneManager;
        private IInputSceneManager _inputSceneManager;
        private LocalizedString _workEfficiencyLocalizedLabel;
        private WellBoardUISFXCollection _sfxCollection;
        private IWellBuildingManager _wellBuildingManager;

        /// <summary>
        /// Private setter, so only this class can replace the tooltip.
        /// </summary>
        private TooltipController ItemsListTooltip { get; set; }
    }
}
