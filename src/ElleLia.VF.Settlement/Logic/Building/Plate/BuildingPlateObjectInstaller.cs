/*
 * Installer that creates a building plate manager for its container, passing the localized name
 * set in the inspector.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Logic
{
	public class BuildingPlateObjectInstaller : ObjectContainerInstaller
	{
		[SerializeField] private LocalizedString _interactableName;

		public override void Install()
		{
			new BuildingPlateObjectManager(base.Container, _interactableName);
		}
	}
}
