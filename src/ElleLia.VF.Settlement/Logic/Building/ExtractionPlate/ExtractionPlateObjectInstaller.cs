/*
 * Installer that creates an extraction plate manager for its container from the serialized plate
 * data.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
	public class ExtractionPlateObjectInstaller : ObjectContainerInstaller
	{
		[SerializeField] private ExtractionPlateObjectData _data;

		public override void Install()
		{
			new ExtractionPlateObjectManager(base.Container, _data);
		}
	}
}
