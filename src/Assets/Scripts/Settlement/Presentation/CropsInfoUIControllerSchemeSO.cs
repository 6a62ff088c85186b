/*
 * Asset, created from the editor menu, that the UI system uses to build a CropsInfoUIController
 * from the panel base data.
 */
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/Player Panels/Management/Crops Info Controller UI Scheme")]
    public class CropsInfoUIControllerSchemeSO : PanelControllerSchemeSO
    {
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            return new CropsInfoUIController(ref p_baseData);
        }
    }
}
