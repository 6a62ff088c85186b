/*
 * Teleport target that is active only while its container's house building manager marks the house
 * as the player's.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Teleport.Data;
using ElleLia.VF.Teleport.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    internal class PlayerHouseTeleportTargetManager : TeleportTargetObjectManager
    {
        /// <summary>
        /// Reports false while the house manager is null, such as before InitializeElement has run.
        /// </summary>
        public override bool IsActive => _houseBuildingManager?.IsPlayerHouse ?? false;
        private IHouseBuildingManager _houseBuildingManager;

        public PlayerHouseTeleportTargetManager(IObjectContainer p_container, TeleportTargetData p_data) : base(p_container, p_data)
        {
        }

        public override void InitializeElement()
        {
            base.InitializeElement();
            _houseBuildingManager = Container.GetElement<IHouseBuildingManager>();
        }
    }
}
