/*
 * Editor-created asset that builds a WellBoardUIController from the given base data, passing along
 * the localized work-efficiency label and the button sound events set in the inspector.
 */
#region Usings


using ElleLia.Core.UI.Logic;

using UnityEngine;
using UnityEngine.Localization;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
	[CreateAssetMenu(menuName = "UI/Gameplay/Well/Well Board Controller Scheme")]
	public class WellBoardUISchemeSO : PanelControllerSchemeSO
	{
		#region Fields

		[SerializeField]
		private LocalizedString _workEfficiencyLabel;

		[SerializeField]
		private WellBoardUISFXCollection _sfxCollection;

		#endregion

		#region Public methods

		public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
			=> new WellBoardUIController(ref p_baseData, _workEfficiencyLabel, _sfxCollection);

		#endregion
	}
}
