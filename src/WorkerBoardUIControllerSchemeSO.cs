/*
 * Creatable asset that builds the worker board panel controller, passing the shared base data by
 * reference along with its config, work efficiency label and sound collection.
 */
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Presentation
{
    [CreateAssetMenu(menuName = "UI/Settlement/Worker Board Controller Scheme")]
    public class WorkerBoardUIControllerSchemeSO : PanelControllerSchemeSO
    {
        [SerializeField] private WorkerBoardUIConfigSO config;

        [SerializeField] private LocalizedString _workEfficiencyLabel;

        [SerializeField] private WorkerBoardUISFXCollection _sfxCollection;

        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData) =>
            new WorkerBoardUIController(ref p_baseData, config, _workEfficiencyLabel, _sfxCollection);
    }
}
