/*
 * Asset that lists the attribute definitions that SettlerAttributes seeds for each settler.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Definitions/Settlement/Attribute Database")]
	public class SettlerAttributesDatabaseSO : DatabaseSO<SettlerAttributeDefinitionSO>
	{
		/// <summary>
		/// Serialized through its backing field so the array can be edited in the inspector.
		/// </summary>
		[field: SerializeField] public override SettlerAttributeDefinitionSO[] Elements { get; set; }
	}
}
