/*
 * Pairs a production recipe with the recipes listed as its replacements.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{

	[Serializable]
	public class WorkStationSchemeReplacement
	{
		[SerializeField] private WorkStationItemSchemeSO _scheme;
		public WorkStationItemSchemeSO Scheme => _scheme;

		[SerializeField] private WorkStationItemSchemeSO[] _replacementSchemes;
		public WorkStationItemSchemeSO[] ReplacementSchemes => _replacementSchemes;
	}
}
