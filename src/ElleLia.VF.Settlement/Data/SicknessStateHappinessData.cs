/*
 * Pairs a sickness state with a happiness modifier; the inspector keeps the modifier between -100
 * and 100.
 */
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[System.Serializable]
	public class SicknessStateHappinessData
	{
		[SerializeField] private SicknessState _sicknessState;
		public SicknessState SicknessState => _sicknessState;

		[SerializeField, Range(-100, 100)] private int _happinessModifier;
		public int HappinessModifier => _happinessModifier;
	}
}
