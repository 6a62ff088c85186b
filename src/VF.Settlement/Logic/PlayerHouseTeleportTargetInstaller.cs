/*
 * Installer that creates a PlayerHouseTeleportTargetManager for its object container from the
 * serialized teleport target data.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Teleport.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class PlayerHouseTeleportTargetInstaller : ObjectContainerInstaller
    {
        [SerializeField]
        private TeleportTargetData _data;

        public override void Install()
        {
            new PlayerHouseTeleportTargetManager(Container, _data);
        }
    }
}
