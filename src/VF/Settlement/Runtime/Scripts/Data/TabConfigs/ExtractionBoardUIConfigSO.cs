/*
 * Localized labels for the extraction board UI. Hunting, extraction and gathering each have a tab
 * label and a manage label, and there is also a building tab label and a time-until-harvest label.
 * The properties hand out LocalizedString objects rather than text, so the UI resolves them or
 * subscribes to them itself.
 */
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Extraction/Extraction Board Config", fileName = "Extraction_Board_UI_Config")]
    public class ExtractionBoardUIConfigSO : ScriptableObject
    {
        [SerializeField] private LocalizedString _huntingTabLabel;
        [SerializeField] private LocalizedString _huntingTabManageLabel;
        [SerializeField] private LocalizedString _extractionTabLabel;
        [SerializeField] private LocalizedString _extractionManageTabLabel;
        [SerializeField] private LocalizedString _gatheringTabLabel;
        [SerializeField] private LocalizedString _gatheringManageTabLabel;
        [SerializeField] private LocalizedString _buildingTabLabel;
        [SerializeField] private LocalizedString _timeUntilHarvestLabel;

        public LocalizedString HuntingTabLabel => _huntingTabLabel;
        public LocalizedString HuntingTabManageLabel => _huntingTabManageLabel;
        public LocalizedString ExtractionTabLabel => _extractionTabLabel;
        /// <summary>
        /// Backed by _extractionManageTabLabel, whose word order differs from the property name.
        /// </summary>
        public LocalizedString ExtractionTabManageLabel => _extractionManageTabLabel;
        public LocalizedString GatheringTabLabel => _gatheringTabLabel;
        public LocalizedString GatheringTabManageLabel => _gatheringManageTabLabel;
        public LocalizedString BuildingTabLabel => _buildingTabLabel;
        public LocalizedString TimeUntilHarvestLabel => _timeUntilHarvestLabel;
    }
}
