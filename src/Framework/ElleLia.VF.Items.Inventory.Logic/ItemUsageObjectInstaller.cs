/*
 * Installs an ItemUsageObjectManager on this installer's container; the installer keeps no
 * reference to it.
 */
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public class ItemUsageObjectInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new ItemUsageObjectManager(Container);
        }
    }
}
