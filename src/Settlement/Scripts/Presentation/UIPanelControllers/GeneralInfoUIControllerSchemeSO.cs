/*
 * Editor-created asset that builds a GeneralInfoUIController from the given base data, passing it
 * the construction types chosen in the inspector as its filter; every controller it creates
 * receives the same serialized array.
 */
using UnityEngine;

using ElleLia.Core.UI.Logic;
using ElleLia.VF.Construction.Data;

namespace ElleLia.VF.Settlement.Presentation
{
	[CreateAssetMenu(menuName = "UI/Gameplay/Player Panels/Management/General Info Controller UI Scheme")]
	public class GeneralInfoUIControllerSchemeSO : PanelControllerSchemeSO
	{
		#region Fields

		[SerializeField]
		private ConstructionTypeSO[] _typesFilter;

		#endregion

		#region Public methods

		public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
			=> new GeneralInfoUIController(ref p_baseData, _typesFilter);

		#endregion
	}
}
