/*
 * Serializable containers: a work station lists its stages in order, and each stage wraps one
 * GameObject.
 */
using System;
using DateTime = ElleLia.VF.DateTime;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[Serializable]
	public class WorkStationData
	{
		[SerializeField] private ProductionStationStage[] _stages;
		public ProductionStationStage[] Stages => _stages;
	}

	[Serializable]
	public class ProductionStationStage
	{
		[SerializeField] private GameObject _gameObject;
		public GameObject GameObject => _gameObject;
	}
}
