/*
 * Creates the storage building's manager at install time, but only when a lootable installer is
 * among its functional elements; otherwise it logs an error and leaves the building without a
 * manager.
 */
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [RequireComponent(typeof(ConstructionObjectInstaller))]
    public class StorageObjectInstaller : ConstructionDefaultImplementerInstaller
    {
        [SerializeField]
        private StorageObjectConfigSO _config;

        private StorageObjectManager _manager;

        public override void Install()
        {
            if (!HasFunctionalElement<LootableObjectInstaller>())
            {
                Debug.LogError("There is no lootable installer in the children components! Storages require at least one chest!");
                return;
            }

            _manager = new StorageObjectManager(Container, _config);
        }
    }
}
