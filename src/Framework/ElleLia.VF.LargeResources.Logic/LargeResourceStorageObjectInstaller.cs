/*
 * Installs a LargeResourceStorageObjectManager with the inspector capacity and exposes it to other
 * components.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.LargeResources.Logic
{
    public class LargeResourceStorageObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private int _capacity = 1;

        private ILargeResourceStorageObjectManager _manager;

        /// <summary>
        /// Created on first access only, so Install and any earlier access to Manager share the
        /// same instance.
        /// </summary>
        public ILargeResourceStorageObjectManager Manager => _manager ??= new LargeResourceStorageObjectManager(Container, _capacity);

        public override void Install()
        {
            _ = Manager;
        }
    }
}
