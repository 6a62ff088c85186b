/*
 * Creates a HouseBuildingManager for this object's container from Inspector-set config and data;
 * RequireComponent keeps a ConstructionObjectInstaller on the same GameObject.
 */
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [RequireComponent(typeof(ConstructionObjectInstaller))]
    public class HouseBuildingInstaller : ConstructionDefaultImplementerInstaller
    {
        [SerializeField] private HouseObjectConfigSO _config;
        [SerializeField] private HouseBuildingData _data;

        public override void Install()
        {
            new HouseBuildingManager(Container, _config, _data);
        }
    }
}
