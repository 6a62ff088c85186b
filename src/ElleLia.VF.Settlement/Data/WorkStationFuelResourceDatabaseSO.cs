/*
 * Database of fuel resources, with a lookup that finds the fuel entry for a given item ID.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Databases/Production/Work Station Fuel Resources")]
	public class WorkStationFuelResourceDatabaseSO : DatabaseSO<WorkStationFuelResourceSO>
	{
		[field: SerializeField] public override WorkStationFuelResourceSO[] Elements { get; set; }

		/// <summary>
		/// Scans the entries in order and returns the first whose item scheme has this ID. When
		/// none matches, it logs an error and returns null, so callers must handle null.
		/// </summary>
		public WorkStationFuelResourceSO GetResourceByItemID(UintID p_itemID)
		{
			for (int x = 0; x < Elements.Length; x++)
			{
				if (Elements[x].ItemScheme.ElementID == p_itemID)
				{
					return Elements[x];
				}
			}

			Debug.LogError($"Failed to get resource by item \"{p_itemID}\"");
			return null;
		}
	}
}
