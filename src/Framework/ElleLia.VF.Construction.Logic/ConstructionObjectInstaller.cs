/*
 * Installer that holds a construction blueprint. Installing creates a construction manager for
 * this object's container; the new instance is not kept here.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public class ConstructionObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private ConstructionBlueprintSO _blueprint;

        public ConstructionBlueprintSO Blueprint => _blueprint;

        public override void Install()
        {
            new ConstructionObjectManager(Container, _blueprint);
        }
    }
}
