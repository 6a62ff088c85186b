/*
 * Holds the worker board UI settings: the preset count and percentage limits, the scroll
 * sensitivity, and the localized tips, tab info and status labels the board shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Configs/Settlement/Worker Board Config", fileName = "Worker_Board_UI_Config")]
	public class WorkerBoardUIConfigSO : ScriptableObject
	{
		/// <summary>
		/// Preset count limits; the list starts empty on a new asset and is filled in the
		/// inspector.
		/// </summary>
		[SerializeField] private List<int> _countLimits = new List<int>();
		public List<int> CountLimits => _countLimits;

		/// <summary>
		/// Preset percentage limits, stored as whole numbers and likewise empty until set in the
		/// inspector.
		/// </summary>
		[SerializeField] private List<int> _percentageLimits = new List<int>();
		public List<int> PercentageLimits => _percentageLimits;

		/// <summary>
		/// Defaults to 5 on a newly created asset.
		/// </summary>
		[SerializeField] private float _scrollRectSensitivity = 5;
		public float ScrollRectSensitivity => _scrollRectSensitivity;

		/// <summary>
		/// The unlimited, count, percentage and infinity tips are stored as LocalizedString
		/// references, not resolved text, so callers choose when to localize them.
		/// </summary>
		[SerializeField] private LocalizedString _unlimitedTip;
		public LocalizedString UnlimitedTip => _unlimitedTip;

		[SerializeField] private LocalizedString _countLimitTip;
		public LocalizedString CountLimitTip => _countLimitTip;

		[SerializeField] private LocalizedString _percentageLimitTip;
		public LocalizedString PercentageLimitTip => _percentageLimitTip;

		[SerializeField] private LocalizedString _infinityTip;
		public LocalizedString InfinityTip => _infinityTip;

		[SerializeField] private LocalizedString _buildingTabInfo;
		public LocalizedString BuildingTabInfo => _buildingTabInfo;

		[SerializeField] private LocalizedString _productionTabInfo;
		public LocalizedString ProductionTabInfo => _productionTabInfo;

		/// <summary>
		/// Status labels, also kept as LocalizedString references, resolved by the code that shows
		/// them.
		/// </summary>
		[SerializeField] private LocalizedString _awaitingProductionLabel;
		public LocalizedString AwaitingProductionLabel => _awaitingProductionLabel;

		[SerializeField] private LocalizedString _replenishingResourcesLabel;
		public LocalizedString ReplenishingResourcesLabel => _replenishingResourcesLabel;

		[SerializeField] private LocalizedString _inProgressLabel;
		public LocalizedString InProgressLabel => _inProgressLabel;
	}
}
