/*
 * Describes one production recipe: the product, how many units are made, the production time, and
 * the input materials. It also supports inspector search and works out the total value of the
 * materials, in all and per product unit. Subclasses can swap the product through the virtual
 * Product property, override the value methods, and use the protected flags to adjust inspector
 * display.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items;
using ElleLia.VF.Items.Data;
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Schemes/Production/Workstation Item Scheme", fileName = "Workstation_Item_Scheme")]
	public class WorkStationItemSchemeSO : DatabaseElementSO, ISearchFilterable
	{
		public ItemSchemeSO ItemScheme;
		/// <summary>
		/// The inspector enforces at least 1, which keeps the per-product division in
		/// GetMaterialsValuePerOneProduct from dividing by zero for values set there.
		/// </summary>
		[Min(1)] public int Amount;
		[Min(0)] public float ProductionTime;
		public InspectorItem[] NeededMaterials;
		/// <summary>
		/// Turns underscores into spaces, drops "Definition", then trims trailing spaces, so
		/// "Bread_Definition" becomes "Bread".
		/// </summary>
		public override string ElementName => name.Replace("_", " ").Replace("Definition", "").TrimEnd();

		protected virtual bool DisableBaseProductionConfigInspector => false;
		protected virtual bool HideBaseMaterialsConfigInspector => false;
		protected virtual bool HideBaseProductionTimeConfigInspector => false;

		/// <summary>
		/// Other code should read the product through this property rather than the field, since
		/// subclasses may override it.
		/// </summary>
		public virtual ItemSchemeSO Product
		{
			get => ItemScheme;
			set => ItemScheme = value;
		}

		/// <summary>
		/// Case-insensitive substring match against the decimal ID, the hex ID, the display name
		/// and the raw asset name; any one hit is enough.
		/// </summary>
		public bool IsMatch(string p_searchString) => 
			ElementID.Value.ToString().ToLower().Contains(p_searchString.ToLower()) ||
			ElementID.ToHex().ToLower().Contains(p_searchString.ToLower()) ||
			ElementName.ToLower().Contains(p_searchString.ToLower()) ||
			name.ToLower().Contains(p_searchString.ToLower());

		/// <summary>
		/// Makes sure a broken material entry is logged only once for this asset instance, not on
		/// every call.
		/// </summary>
		private bool _alreadyDebugReportedEmptyMaterialList = false;
		public virtual int GetMaterialsValue()
		{
			if (NeededMaterials is null || NeededMaterials.Length <= 0)
				return 0;

			int totalValue = 0;

			for (int x = 0; x < NeededMaterials.Length; x++)
			{
				// Null entries, null references or missing item schemes are skipped, so they add
				// nothing to the total.
				if (NeededMaterials[x] is null || NeededMaterials[x].ItemReference is null || NeededMaterials[x].ItemReference.ItemScheme == null)
				{
					if (!_alreadyDebugReportedEmptyMaterialList)
					{
						Debug.LogError($"Material Scheme in \"{ElementName}\" Workstation Item Production Scheme is null!");
						_alreadyDebugReportedEmptyMaterialList = true;
					}

					continue;
				}

				// Each material adds its unit value times its amount, e.g. 3 planks worth 4 each
				// add 12.
				totalValue += NeededMaterials[x].ItemReference.ItemScheme.GetValue() * NeededMaterials[x].ItemReference.GetAmount();
			}

			return Mathf.RoundToInt(totalValue);
		}

		/// <summary>
		/// Integer total divided by Amount as floats, then rounded; Mathf.RoundToInt sends .5 to
		/// the even neighbour, so 25 over 2 units gives 12.
		/// </summary>
		public virtual int GetMaterialsValuePerOneProduct()
		{
			return Mathf.RoundToInt((float)GetMaterialsValue() / (float)Amount);
		}

	}
}
