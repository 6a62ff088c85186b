/*
 * Links an item scheme to the time one unit of it burns as work-station fuel.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using DateTime = ElleLia.VF.DateTime;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Configs/Production/Fuel/Fuel Resource", fileName = "_Fuel_Resource_SO")]
	public class WorkStationFuelResourceSO : DatabaseElementSO
	{
		[SerializeField] private ItemSchemeSO _itemScheme;
		public ItemSchemeSO ItemScheme => _itemScheme;

		[SerializeField] private DateTime.Data.TimeReference _burnTime;
		/// <summary>
		/// Reads the time reference as total minutes, a value that cannot be negative.
		/// </summary>
		public ulong BurnMinutes => _burnTime.TotalMinutes;

		/// <summary>
		/// Only underscores are turned into spaces, so "_Fuel_Resource_SO" shows as " Fuel Resource
		/// SO".
		/// </summary>
		public override string ElementName => name.Replace("_", " ");
	}
}
