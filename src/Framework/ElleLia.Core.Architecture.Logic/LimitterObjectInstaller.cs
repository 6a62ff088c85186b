/*
 * Creates a LimitterObjectManager for the object and exposes it through Manager as the read-only
 * interface.
 */
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    [RequireComponent(typeof(ObjectInstaller))]
    public class LimitterObjectInstaller : ObjectContainerInstaller
    {
        public ILimitterObjectManager Manager { get; private set; }

        public override void Install()
        {
            Manager = new LimitterObjectManager(Container);
        }
    }
}
