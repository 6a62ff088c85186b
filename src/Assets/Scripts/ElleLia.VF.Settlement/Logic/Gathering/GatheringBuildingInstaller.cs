/*
 * Creates a GatheringBuildingManager for this object's container, using the config asset and
 * extraction building type set in the Inspector.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    internal class GatheringBuildingInstaller : ConstructionDefaultImplementerInstaller
    {
        [SerializeField] private GatheringObjectConfigSO _config;
        [SerializeField] private ExtractionBuildingType _type;

        public override void Install()
        {
            new GatheringBuildingManager(Container, _config, _type);
        }
    }
}
