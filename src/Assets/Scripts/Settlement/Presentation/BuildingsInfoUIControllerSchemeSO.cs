/*
 * Inspector asset (menu path below) whose CreatePanelController hands the base data, by reference,
 * straight to a new BuildingsInfoUIController and returns that controller.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/Player Panels/Management/Buildings Info Controller UI Scheme")]
    public class BuildingsInfoUIControllerSchemeSO : PanelControllerSchemeSO
    {
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            return new BuildingsInfoUIController(ref p_baseData);
        }
    }
}
