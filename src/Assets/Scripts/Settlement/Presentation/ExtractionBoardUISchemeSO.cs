/*
 * Asset that builds the extraction board panel controller. It passes along the board's
 * configuration, a localized work efficiency label and a set of Wwise sound events for the board's
 * buttons.
 */
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Items.Presentation;
using ElleLia.VF.Settlement.Data;
using System;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/Extraction/Extraction Board Controller Scheme")]
    public class ExtractionBoardUISchemeSO : PanelControllerSchemeSO
    {
        [SerializeField]
        private ExtractionBoardUIConfigSO _config;
        [SerializeField]
        private LocalizedString _workEfficiencyLabel;
        [SerializeField]
        private ExtractionBoardUISFXCollection _sfxCollection;

        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            return new ExtractionBoardUIController(ref p_baseData, _config, _workEfficiencyLabel, _sfxCollection);
        }
    }

    /// <summary>
    /// Serializable group of Wwise events assigned in the Inspector.
    /// ExtractionBoardItemUIController posts SelectButtonSFX when an order is toggled, and a field
    /// left unassigned is skipped there.
    /// </summary>
    [Serializable]
    public class ExtractionBoardUISFXCollection
    {
        public AK.Wwise.Event ToggleListButtonSFX;
        public AK.Wwise.Event SelectButtonSFX;
        public AK.Wwise.Event WorkerButtonSFX;
        public AK.Wwise.Event TabButtonSFX;
    }
}
