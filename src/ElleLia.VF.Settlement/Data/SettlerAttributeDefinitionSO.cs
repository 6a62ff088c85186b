/*
 * Defines one settler attribute as a database element with an icon and a localized display name,
 * and fixes the highest attribute level at 10.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Definitions/Settlement/Attribute Definition")]
	public class SettlerAttributeDefinitionSO : DatabaseElementSO
	{
		public const int MAX_LEVEL = 10;

		/// <summary>
		/// Removes every underscore and every "SO" from the asset name, so an asset named
		/// "Attr_StrengthSO" is listed as "Attr Strength".
		/// </summary>
		public override string ElementName => name.Replace("_", " ").Replace("SO", "");

		[SerializeField] private Sprite _icon;
		public Sprite Icon => _icon;

		[SerializeField] private LocalizedString _name;
		public string Name => _name.GetLocalizedString();
	}
}
