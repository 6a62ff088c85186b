/*
 * Unity installer that creates a WellBuildingManager from its container and the well config
 * assigned in the inspector.
 */
using UnityEngine;

using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
namespace ElleLia.VF.Settlement.Logic
{
    public class WellBuildingInstaller : ConstructionDefaultImplementerInstaller
    {
        [SerializeField]
        private WellObjectConfigSO _config = null;

        public override void Install()
        {
            new WellBuildingManager(Container, _config);
        }
    }
}
