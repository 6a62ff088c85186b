/*
 * Keeps one main storage per storage type. The first registered storage of a type that has a chest
 * becomes the main one, and every other storage of that type adds its extra max weight to the
 * type's capacity inventory through the modifier event. Removing the main storage detaches those
 * modifiers and promotes the next storage that has a chest. A chest arriving for a type with no
 * inventory also triggers a promotion.
 */
using System.Linq;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic {

    public partial class StorageSceneManager {

        internal void RemoveStorageBuilding(StorageObjectManager p_storage) {
            // A storage that is not registered is ignored, so removing it twice does nothing.
            if (!_storages.Remove(p_storage)) return;
            p_storage.OnLargeResourcesChanged -= LargeResourcesChangedHandler;
            StorageCapacity capacity = _storageItemsLookup[p_storage.Config.StorageType];
            if (capacity.Storage != p_storage) {
                if (capacity.Inventory != null) capacity.Inventory.OnGetMaxWeightModifier -= p_storage.GetStorageAdditionalMaxWeight;
                return;
            }
            // p_storage is already out of _storages, so this detaches only the remaining storages'
            // modifiers.
            foreach (IStorage storage in GetStorages(p_storage.Config.StorageType)) {
                capacity.Inventory.OnGetMaxWeightModifier -= storage.GetStorageAdditionalMaxWeight;
            }
            capacity.Storage = null;
            AssignNewMainStorageInventory(p_storage.Config.StorageType);
        }

        internal void AddStorageChest(StorageObjectManager p_storage, ILootableObjectManager p_chest) {
            if (_storages.Contains(p_storage) && _storageItemsLookup[p_storage.Config.StorageType].Inventory == null) {
                AssignNewMainStorageInventory(p_storage.Config.StorageType);
            }
        }

        private void AssignNewMainStorageInventory(StorageTypeSO p_storageType) {
            StorageCapacity capacity = _storageItemsLookup[p_storageType];
            // If no storage of the type has a chest, Storage stays null, no modifier is added and
            // OnStorageAssigned is not raised.
            capacity.Storage = GetStorages(p_storageType).FirstOrDefault(storage => storage.Chest != null);
            if (capacity.Storage == null) return;
            SetStorageRestrictedCategories(capacity.Storage);
            AddLoadedItemsToStorage(capacity.Storage);
            foreach (IStorage storage in GetStorages(p_storageType).Where(storage => storage != capacity.Storage)) {
                capacity.Inventory.OnGetMaxWeightModifier += storage.GetStorageAdditionalMaxWeight;
            }
            OnStorageAssigned?.Invoke();
        }

        private IStorage[] GetStorages(StorageTypeSO p_storageType) {
            return _storages.Where(storage => storage.Config.StorageType == p_storageType).ToArray();
        }
    }
}
