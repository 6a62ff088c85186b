/*
 * Unity component that, on install, creates a WarehouseSiteManager for its container using the
 * site type set in the inspector.
 */
using UnityEngine;

using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
namespace ElleLia.VF.Settlement.Logic
{
    [RequireComponent(typeof(ObjectInstaller))]
    public class WarehouseSiteInstaller : ObjectContainerInstaller
    {
        [SerializeField]
        private WarehouseSiteType _type;

        private WarehouseSiteManager _manager;

        public override void Install()
        {
            _manager = new WarehouseSiteManager(Container, _type);
        }
    }
}
