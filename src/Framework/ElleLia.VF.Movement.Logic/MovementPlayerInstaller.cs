/*
 * Installs a MovementPlayerManager with the camera holder from the inspector; the attribute makes
 * Unity add an ObjectInstaller alongside this component.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Movement.Logic
{
    [RequireComponent(typeof(ObjectInstaller))]
    public class MovementPlayerInstaller : ObjectContainerInstaller
    {
        [SerializeField] private Transform _cameraHolder;

        public override void Install()
        {
            new MovementPlayerManager(Container, _cameraHolder);
        }
    }
}
