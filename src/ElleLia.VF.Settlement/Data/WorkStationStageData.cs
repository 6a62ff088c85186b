/*
 * Scene references for one work-station stage: the transform used during the stage, an
 * ObjectInstaller, and a Cinemachine virtual camera.
 */
using ElleLia.Core.Architecture.Logic;
using System;
using Cinemachine;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[Serializable]
	public class WorkStationStageData
	{
		[SerializeField] private Transform _useTransform;
		public Transform UseTransform => _useTransform;
		[SerializeField] private ObjectInstaller _fbxInstaller;
		public ObjectInstaller FbxInstaller => _fbxInstaller;
		[SerializeField] private CinemachineVirtualCamera _virtualCamera;
		public CinemachineVirtualCamera VirtualCamera => _virtualCamera;
	}
}
