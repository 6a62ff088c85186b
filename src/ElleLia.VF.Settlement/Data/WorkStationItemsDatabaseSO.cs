/*
 * Database of production recipes, with lookups that return every recipe making a given product, by
 * item scheme, item instance or ID. All three overloads end in the UintID version. That version
 * skips recipes whose product is null and logs each such recipe once.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Databases/Production/Workstation Items Database", fileName = "Workstation_Items_Database")]
	public class WorkStationItemsDatabaseSO : DatabaseSO<WorkStationItemSchemeSO>
	{
		[SerializeField] private ItemsSceneConfigSO _itemsSceneConfig;
		[field: SerializeField] public override WorkStationItemSchemeSO[] Elements { get; set; }

		/// <summary>
		/// Recipes found to have a null product are remembered here and skipped for the rest of
		/// this instance's life, even if their product is assigned later.
		/// </summary>
		private HashSet<WorkStationItemSchemeSO> _schemesWithNullProduct = new HashSet<WorkStationItemSchemeSO>();

		public WorkStationItemSchemeSO[] GetSchemesForProduct(ItemSchemeSO p_productScheme)
		{
			if (p_productScheme == null)
				return Array.Empty<WorkStationItemSchemeSO>();

			return GetSchemesForProduct(p_productScheme.ElementID);
		}

		/// <summary>
		/// Converts the item's ID to the UintID used by item schemes, so it can be compared to each
		/// recipe's product.
		/// </summary>
		public WorkStationItemSchemeSO[] GetSchemesForProduct(Item p_product)
		{
			if (p_product == null)
				return Array.Empty<WorkStationItemSchemeSO>();

			return GetSchemesForProduct(p_product.ID.GetUintID());
		}

		/// <summary>
		/// Returns a new array each call, empty when nothing matches. Several recipes can make the
		/// same product, and all of them are returned in database order.
		/// </summary>
		public WorkStationItemSchemeSO[] GetSchemesForProduct(UintID p_productSchemeID)
		{
			List<WorkStationItemSchemeSO> allSchemes = new List<WorkStationItemSchemeSO>();
			
			if (Elements is null || Elements.Length <= 0)
				return Array.Empty<WorkStationItemSchemeSO>();

			for (int x = 0; x < Elements.Length; x++)
			{
				if (_schemesWithNullProduct.Contains(Elements[x]))
					continue;

				if (Elements[x].Product == null)
				{
					_schemesWithNullProduct.Add(Elements[x]);
					Debug.LogError($"Production Scheme: \"{Elements[x].ElementName}\" has null product!");
					continue;
				}

				if (Elements[x].Product.ElementID == p_productSchemeID)
				{
					allSchemes.Add(Elements[x]);
				}
			}

			return allSchemes.ToArray();
		}
	}
}
