/*
 * Holds one settler's attribute values as floats, keyed by attribute definition. The constructor
 * seeds an entry for each attribute in the database, so later lookups find a key. Values are
 * written by adding or setting points, capped at MAX_LEVEL, and are read back as whole levels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	public class SettlerAttributes
	{
		public IReadOnlyDictionary<SettlerAttributeDefinitionSO, float> AttributeLevels => _attributeLevels;
		private readonly Dictionary<SettlerAttributeDefinitionSO, float> _attributeLevels = new Dictionary<SettlerAttributeDefinitionSO, float>();

		public SettlerAttributes(SettlerAttributesDatabaseSO p_database)
		{
			foreach (SettlerAttributeDefinitionSO attribute in p_database.Elements)
			{
				if(attribute == null) continue;
				// Every attribute starts at level 1; null slots in the database are skipped and
				// get no entry.
				_attributeLevels[attribute] = 1;
			}
		}

		public void AddAttributePoint(SettlerAttributeDefinitionSO p_attribute, float p_points)
		{
			if(p_attribute == null)
			{
				Debug.LogError("Trying to add attribute points with null definition!");
				return;
			}

			// Only the upper bound is enforced: adding 4 to 8 stores 10, while negative points can
			// lower the value with no floor. The dictionary read throws KeyNotFoundException for a
			// definition the constructor did not seed.
			_attributeLevels[p_attribute] = Mathf.Min(_attributeLevels[p_attribute] + p_points,
				SettlerAttributeDefinitionSO.MAX_LEVEL);
		}
		
		public void SetAttributePoint(SettlerAttributeDefinitionSO p_attribute, float p_points)
		{
			if(p_attribute == null)
			{
				Debug.LogError("Trying to add attribute points with null definition!");
				return;
			}

			// Overwrites the value and caps it at MAX_LEVEL; unlike AddAttributePoint, this also
			// creates an entry for a definition that had none.
			_attributeLevels[p_attribute] = Mathf.Min(p_points, SettlerAttributeDefinitionSO.MAX_LEVEL);
		}

		public int GetAttributeLevel(SettlerAttributeDefinitionSO p_attribute)
		{
			// Fractional progress is dropped, so a stored 3.7 reports level 3.
			return Mathf.FloorToInt(_attributeLevels[p_attribute]);
		}
	}
}
