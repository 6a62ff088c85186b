/*
 * Editor-created asset for the management panels that builds a SettlersInfoUIController from the
 * given base data and holds no settings of its own.
 */
using UnityEngine;

using ElleLia.Core.UI.Logic;

namespace ElleLia.VF.Settlement.Presentation
{
	[CreateAssetMenu(menuName = "UI/Gameplay/Player Panels/Management/Settlers Info Controller UI Scheme")]
	public class SettlersInfoUIControllerSchemeSO : PanelControllerSchemeSO
	{
		#region Public methods
		
		public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
            => new SettlersInfoUIController(ref p_baseData);

		#endregion
	}
}
