/*
 * Records built chests: a lootable manager taken from the installer's container joins Chests, and
 * the first one found also becomes Chest.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Inventory.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public abstract partial class BuildingObjectManager<TConfig>
    {
        protected virtual void ChestBuiltHandler(ObjectInstaller p_objInstaller)
        {
            ILootableObjectManager objManager = p_objInstaller.ObjectContainer.GetElement<ILootableObjectManager>();

            // An installer whose container holds no lootable manager is skipped, so neither Chests
            // nor Chest changes.
            if (objManager == null)
            {
                return;
            }

            Chests.Add(objManager);

            if (Chest == null)
            {
                Chest = objManager;
            }
        }
    }
}
