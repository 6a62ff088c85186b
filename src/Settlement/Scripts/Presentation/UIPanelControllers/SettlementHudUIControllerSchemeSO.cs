/*
 * Editor-created asset whose single method builds a SettlementHudUIController from the given base
 * data.
 */
using UnityEngine;

using ElleLia.Core.UI.Logic;

namespace ElleLia.VF.Settlement.Presentation
{
	[CreateAssetMenu(menuName = "UI/Gameplay/HUD/Settlement Hud UI Controller Scheme")]
	public class SettlementHudUIControllerSchemeSO : PanelControllerSchemeSO
	{
		#region Public methods

		public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
			=> new SettlementHudUIController(ref p_baseData);

        #endregion
    }
}
