/*
 * Installer that creates a production building manager for its container from the serialized
 * production config asset.
 */
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class ProductionBuildingInstaller : ConstructionDefaultImplementerInstaller
    {
        [SerializeField]
        private ProductionObjectConfigSO _config;

        public ProductionObjectConfigSO Config => _config;

        public override void Install()
        {
            new ProductionBuildingManager(Container, _config);
        }
    }
}
