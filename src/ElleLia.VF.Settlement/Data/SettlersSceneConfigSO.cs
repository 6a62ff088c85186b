/*
 * Holds the settlement's settler settings: name pools, the male and female base schemes, timing
 * values, the arrival waypoint, the happiness curve, save reference, and notification sound, icons
 * and texts. GetScheme picks a base scheme at random. The name-editing methods keep the male first
 * names, male last names and female last names as three index-aligned lists: each last name is
 * built from the male first name at the same index. Female first names are a separate list that
 * these methods never touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Configs/Settlement/Settlers Scene Config")]
	public class SettlersSceneConfigSO : ScriptableObject
	{
		public const string GUNNAR_CHARACTER_GUID = "703ccdb6-15c1-4082-9fac-0f3025b83b99";

		[SerializeField] private List<string> _maleFirstNames;
		public List<string> MaleFirstNames => _maleFirstNames;
		[SerializeField] private List<string> _maleLastNames;
		public List<string> MaleLastNames => _maleLastNames;

		/// <summary>
		/// Declared in a different order from its property; FemaleFirstNames and FemaleLastNames
		/// still each return the field of the matching name.
		/// </summary>
		[SerializeField] private List<string> _femaleLastNames;
		public List<string> FemaleFirstNames => _femaleFirstNames;

		[SerializeField] private List<string> _femaleFirstNames;
		public List<string> FemaleLastNames => _femaleLastNames;

		[SerializeField] private SettlerSchemeSO _baseMaleScheme = null;
		public SettlerSchemeSO BaseMaleScheme => _baseMaleScheme;

		[SerializeField] private SettlerSchemeSO _baseFemaleScheme = null;
		public SettlerSchemeSO BaseFemaleScheme => _baseFemaleScheme;

		[SerializeField] private ElleLia.VF.DateTime.Data.TimeReference _settlersAppearingInterval;
		public ElleLia.VF.DateTime.Data.TimeReference SettlersAppearingInterval => _settlersAppearingInterval;

		[SerializeField] private ElleLia.VF.DateTime.Data.TimeReference _settlersLeavingDelayTime;
		public ElleLia.VF.DateTime.Data.TimeReference SettlersLeavingDelayTime => _settlersLeavingDelayTime;
		
		/// <summary>
		/// Two serialized values kept as a Vector2; this class does not interpret them.
		/// </summary>
		[SerializeField] private Vector2 _settlersLeavingDelayRangeMultiplier;
		public Vector2 SettlersLeavingDelayRangeMultiplier => _settlersLeavingDelayRangeMultiplier;

		[SerializeField] private ElleLia.VF.Terrain.Waypoints.Data.WaypointDefinitionSO _settlerAppearWaypoint;
		public ElleLia.VF.Terrain.Waypoints.Data.WaypointDefinitionSO SettlerAppearWaypoint => _settlerAppearWaypoint;

		[SerializeField] private AnimationCurve _settlersAmountToHappiness;
		public AnimationCurve SettlersAmountToHappiness => _settlersAmountToHappiness;

		[SerializeField] private ElleLia.VF.DateTime.Data.TimeReference _minWorkTime;
		public ElleLia.VF.DateTime.Data.TimeReference MinWorkTime => _minWorkTime;
		[SerializeField] private ElleLia.VF.DateTime.Data.TimeReference _maxWorkTime;
		public ElleLia.VF.DateTime.Data.TimeReference MaxWorkTime => _maxWorkTime;

		[SerializeField] private ElleLia.VF.DateTime.Data.TimeReference _minNightTime;
		public ElleLia.VF.DateTime.Data.TimeReference MinNightTime => _minNightTime;
		[SerializeField] private ElleLia.VF.DateTime.Data.TimeReference _maxNightTime;
		public ElleLia.VF.DateTime.Data.TimeReference MaxNightTime => _maxNightTime;

		[SerializeField] private ElleLia.Core.Save.Data.SaveContainerElementRefSO _saveRef;
		public ElleLia.Core.Save.Data.SaveContainerElementRefSO SaveRef => _saveRef;

		[SerializeField] AK.Wwise.Event _settlersArrivedSfx = null;
		public AK.Wwise.Event SettlersArrivedSfx => _settlersArrivedSfx;

		[SerializeField] private UnityEngine.Sprite _settlersArrivedIcon = null;
		[SerializeField] private UnityEngine.Sprite _settlersLeavingIcon = null;
		public UnityEngine.Sprite SettlersArrivedIcon => _settlersArrivedIcon;

		public UnityEngine.Sprite SettlersLeavingIcon => _settlersLeavingIcon;

		[SerializeField] UnityEngine.Localization.LocalizedString _settlersArrivedText = null;
		[SerializeField] UnityEngine.Localization.LocalizedString _settlersLeavingText = null;

		public UnityEngine.Localization.LocalizedString SettlersArrivedText => _settlersArrivedText;

		public UnityEngine.Localization.LocalizedString SettlersLeavingText => _settlersLeavingText;

		[SerializeField] private SettlerProfessionDefinitionSO _warriorProfessionDefinition = null;
		public SettlerProfessionDefinitionSO WarriorProfessionDefinition => _warriorProfessionDefinition;

		/// <summary>
		/// The integer overload of Random.Range excludes its upper bound, so it returns 0 or 1 with
		/// equal odds: 1 picks the female scheme and 0 the male scheme. Either result can be null
		/// if that field is unassigned.
		/// </summary>
		public SettlerSchemeSO GetScheme()
		{
			return UnityEngine.Random.Range(0, 2) != 0 ? _baseFemaleScheme : _baseMaleScheme;
		}

		/// <summary>
		/// Adds a male first name plus the two last names derived from it, for example "Erik" gives
		/// "Eriksson" and "Erikdóttir". A null or empty name is logged and ignored. Duplicates are
		/// checked only against first names, and a duplicate returns before anything is added,
		/// which keeps the three lists the same length.
		/// </summary>
		public void AddMaleName(string p_name)
		{
			if (string.IsNullOrEmpty(p_name))
			{
				Debug.Log("Null Name!");
				return;
			}

			if (_maleFirstNames == null)
				_maleFirstNames = new List<string>();

			if (_maleFirstNames.Contains(p_name))
			{
				Debug.Log("Name already added!");
				return;
			}

			_maleFirstNames.Add(p_name);

			// The suffix is appended directly, so the derived name is the first name followed by
			// "sson".
			string lastName = p_name + "sson";

			if (_maleLastNames == null)
				_maleLastNames = new List<string>();

			_maleLastNames.Add(lastName);

			string femaleLastName = p_name + "dóttir";
			if (_femaleLastNames == null)
				_femaleLastNames = new List<string>();

			_femaleLastNames.Add(femaleLastName);
		}

		/// <summary>
		/// Removes the same index from all three lists; this depends on them staying aligned, as
		/// AddMaleName and ReassignAllLastNames keep them. An index outside the first-name list is
		/// logged and ignored.
		/// </summary>
		public void RemoveMaleNameAt(int p_index)
		{
			if (p_index < 0 || p_index >= _maleFirstNames.Count)
			{
				Debug.Log("Wrong name index!");
				return;
			}

			_maleFirstNames.RemoveAt(p_index);
			_maleLastNames.RemoveAt(p_index);
			_femaleLastNames.RemoveAt(p_index);
		}

		/// <summary>
		/// Rebuilds both last-name lists from scratch, one entry per male first name in the same
		/// order, which restores alignment after the lists have drifted. When there are no first
		/// names it returns early and leaves the existing last-name lists as they are.
		/// </summary>
		public void ReassignAllLastNames()
		{
			if (_maleFirstNames is null || _maleFirstNames.Count <= 0)
				return;

			_maleLastNames = new List<string>();
			_femaleLastNames = new List<string>();

			for (int x = 0; x < _maleFirstNames.Count; x++)
			{
				string lastName = _maleFirstNames[x] + "sson";
				_maleLastNames.Add(lastName);
				string femaleLastName = _maleFirstNames[x] + "dóttir";
				_femaleLastNames.Add(femaleLastName);
			}
		} 
	}
}
