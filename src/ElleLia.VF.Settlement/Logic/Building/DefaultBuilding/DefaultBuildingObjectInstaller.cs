/*
 * Installer that creates a default building manager for its container, passing the deconstruction
 * lock flag set in the inspector.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class DefaultBuildingObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField]
        private bool _lockDeconstruction;

        public override void Install()
        {
            new DefaultBuildingManager(Container, _lockDeconstruction);
        }
    }
}
