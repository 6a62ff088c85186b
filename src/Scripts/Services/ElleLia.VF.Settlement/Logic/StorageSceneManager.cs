/*
 * Keeps a settlement's item storage and large-resource storage for a scene. Each storage type from
 * the database gets one StorageCapacity entry, whose inventory serves every building of that type.
 * Item calls find the storage type from the item's category and send the call to that inventory.
 * Large-resource calls add up or share the work across all registered storage buildings. Saved
 * stacks are read into _loadedItems and wait there until a storage's chest inventory exists to
 * take them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Save.Data;
using ElleLia.VF.Items.Inventory.Pouches.Logic;
using ElleLia.VF.LargeResources.Data;

namespace ElleLia.VF.Settlement.Logic {

    public partial class StorageSceneManager : LogicManager<ISceneContainer>, IStorageSceneManager {

        /// <summary>
        /// Database lookups are fetched once in the constructor and passed `true`; every route from
        /// an item to a storage type goes through these.
        /// </summary>
        private readonly ItemsDatabaseSO _itemsDatabase;
        private readonly StorageTypesDatabaseSO _storageTypesDatabase;
        private readonly LargeResourcesDatabaseSO _largeResourcesDatabase;
        private readonly ItemTypeDatabaseSO _itemTypesDatabase;
        /// <summary>
        /// Stacks read from a save, grouped by storage type, that wait until a storage's chest
        /// inventory is ready to receive them; an entry is removed as soon as it is handed over.
        /// </summary>
        private readonly Dictionary<StorageTypeSO, List<ItemStack>> _loadedItems;
        /// <summary>
        /// Has one entry per storage type in the database, filled in the constructor, so indexing
        /// with a type returned by GetStorageType never misses; the entry's Inventory stays null
        /// until a main inventory is assigned.
        /// </summary>
        private readonly Dictionary<StorageTypeSO, StorageCapacity> _storageItemsLookup;
        /// <summary>
        /// Registered storage buildings; the set drops duplicates, and its order is the order in
        /// which large resources are filled and drained.
        /// </summary>
        private readonly HashSet<IStorage> _storages;

        private IPouchesSceneManager _pouchesSceneManager;

        public StorageSceneConfigSO Config { get; }
        public IConstructionSceneManager Constructions { get; private set; }
        public IReadOnlyDictionary<StorageTypeSO, StorageCapacity> StorageItemsLookup => _storageItemsLookup;
        public LargeResourcesDatabaseSO LargeResourcesDatabase => _largeResourcesDatabase;
        public int AdditionalFuel { get; set; }
        public int AdditionalMeds { get; set; }
        public int AdditionalNutrition { get; set; }
        public int AdditionalHydration { get; set; }
        public int AdditionalClothing { get; set; }
        /// <summary>
        /// True when at least one of the five extra consumption counters is above zero; negative or
        /// zero values count as none.
        /// </summary>
        public bool HasAdditionalConsumption => (AdditionalFuel > 0) || (AdditionalMeds > 0) || (AdditionalNutrition > 0) || (AdditionalHydration > 0) || (AdditionalClothing > 0);

        public event Action OnStorageAssigned;
        public event Action OnLargeResourcesChanged;

        /// <summary>
        /// Only builds lookups and empty state; other managers are resolved in InitializeElement,
        /// so Constructions and the pouch manager are null until that runs.
        /// </summary>
        public StorageSceneManager(ISceneContainer p_container, StorageSceneConfigSO p_config) : base(p_container) {
            Config = p_config;
            _storageTypesDatabase = p_container.Project.Databases.GetElement<StorageTypesDatabaseSO>(true);
            _largeResourcesDatabase = p_container.Project.Databases.GetElement<LargeResourcesDatabaseSO>(true);
            _itemTypesDatabase = p_container.Project.Databases.GetElement<ItemTypeDatabaseSO>(true);
            _itemsDatabase = p_container.Project.Databases.GetElement<ItemsDatabaseSO>(true);
            _loadedItems = new Dictionary<StorageTypeSO, List<ItemStack>>();
            _storageItemsLookup = new Dictionary<StorageTypeSO, StorageCapacity>();
            _storages = new HashSet<IStorage>();
            foreach (StorageTypeSO item in _storageTypesDatabase.Elements) {
                _storageItemsLookup.Add(item, new StorageCapacity());
            }
        }

        public void InitializeElement() {
            Constructions = Container.GetElement<IConstructionSceneManager>(true);
            _pouchesSceneManager = Container.GetElement<IPouchesSceneManager>(true);
            // Save and Load are registered under the config's save reference, so the saved data
            // follows the layout that Save writes at key 0u.
            Container.GetElement<ISaveSceneManager>(true).SubscribeRegister(Config.SaveReference, Save, Load);
        }

        public void DisposeElement() {
            // Unsubscribes with the same reference and delegates used at registration, then clears
            // both events so outside listeners are no longer held.
            Container.GetElement<ISaveSceneManager>(true).UnsubscribeRegister(Config.SaveReference, Save, Load);
            OnStorageAssigned = null;
            OnLargeResourcesChanged = null;
        }

        /// <summary>
        /// Registering a building twice does nothing. The first building of a type that has a chest
        /// becomes the main inventory for that type. Any later building of the same type only hooks
        /// its extra max weight into that existing inventory. A building without a chest that comes
        /// first adds no capacity.
        /// </summary>
        internal void AddStorageBuilding(StorageObjectManager p_storage) {
            if (_storages.Contains(p_storage)) return;
            _storages.Add(p_storage);
            p_storage.OnLargeResourcesChanged += LargeResourcesChangedHandler;
            StorageCapacity capacity = _storageItemsLookup[p_storage.Config.StorageType];
            if (capacity.Inventory == null) {
                if (p_storage.Chest != null) {
                    AssignNewMainStorageInventory(p_storage.Config.StorageType);
                }
            } else {
                capacity.Inventory.OnGetMaxWeightModifier += p_storage.GetStorageAdditionalMaxWeight;
            }
        }

        private void AddLoadedItemsToStorage(IStorage p_storage) {
            // Remove both fetches and deletes the entry, so saved stacks for a type are handed
            // over at most once.
            if (_loadedItems.Remove(p_storage.Config.StorageType, out List<ItemStack> stackList)) {
                // Weight limits are lifted for the duration of the add so stacks restored from a
                // save are not refused, then put back on straight after.
                p_storage.Chest.Inventory.ForceIgnoreMaxWeight = true;
                p_storage.Chest.Inventory.Add(stackList);
                p_storage.Chest.Inventory.ForceIgnoreMaxWeight = false;
            }
        }

        /// <summary>
        /// Collects the categories of every item type this storage type allows, removes duplicates,
        /// and passes them to SetRestrictedCategories with `true`.
        /// </summary>
        private void SetStorageRestrictedCategories(IStorage p_storage) {
            List<ItemCategorySO> restrictedCategories = new List<ItemCategorySO>();
            foreach (ItemTypeSO itemType in p_storage.Config.StorageType.AllowedTypes) {
                restrictedCategories.AddRange(itemType.Categories);
            }
            p_storage.Chest.Inventory.Data.SetRestrictedCategories(
                true,
                restrictedCategories.Distinct().ToArray()
            );
        }

        /// <summary>
        /// Goes backwards so that removing a finished stack from the list does not shift stacks
        /// still to be visited. For each stack it moves as much as the matching storage has room
        /// for. Example: amount 10 and space 4 adds a stack of 4 and leaves 6 in the inventory. If
        /// Add fails, the full amount stays. Returns true only when every stack was moved.
        /// </summary>
        public bool TryMoveInventoryToStorages(IInventoryObjectManager p_inventory) {
            List<ItemStack> stacks = p_inventory.GetAllStacks();
            for (int i = stacks.Count - 1; i >= 0; i--) {
                int space = GetSpaceFor(stacks[i].Item);
                int moveAmount = Math.Min(stacks[i].Amount, space);
                int remainingAmount = stacks[i].Amount;
                if (Add(new ItemStack(Container, stacks[i].Item, moveAmount))) {
                    remainingAmount -= moveAmount;
                }
                if (remainingAmount > 0) {
                    stacks[i].Amount = remainingAmount;
                } else {
                    p_inventory.Remove(stacks[i]);
                    stacks.Remove(stacks[i]);
                }
            }
            return stacks.Count == 0;
        }

        /// <summary>
        /// Works like TryMoveInventoryToStorages but reports nothing. A stack's amount is reduced
        /// only when Add succeeds, so a failed add leaves that stack untouched.
        /// </summary>
        public void MoveInventoryToStorage(IInventoryObjectManager p_inventory) {
            List<ItemStack> stacks = p_inventory.GetAllStacks();
            for (int i = stacks.Count - 1; i >= 0; i--) {
                int space = GetSpaceFor(stacks[i].Item);
                int moveAmount = Math.Min(stacks[i].Amount, space);
                if (Add(new ItemStack(Container, stacks[i].Item, moveAmount))) {
                    if (stacks[i].Amount - moveAmount <= 0) {
                        p_inventory.Remove(stacks[i]);
                        stacks.Remove(stacks[i]);
                    } else {
                        stacks[i].Amount -= moveAmount;
                    }
                }
            }
        }

        public void MoveInventoryToStorageWithPouchFallback(IInventoryObjectManager p_inventory) {
            // Try to put items into a storage, else put them within a new pouch
            if (TryMoveInventoryToStorages(p_inventory)) return;
            // GetAllStacks is called again after the partial move, so only what could not be
            // stored goes into the new pouch.
            _pouchesSceneManager.CreatePouch(p_inventory.GetAllStacks().ToArray(), true);
        }

        /// <summary>
        /// Returns 0 for a null item, for an item type that no storage type allows, and for a type
        /// with no main inventory yet. Otherwise the answer comes from that type's inventory.
        /// </summary>
        public int GetSpaceFor(Item p_item) {
            if (p_item == null) return 0;
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_item.ItemCategory.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            if (storageType == null || _storageItemsLookup[storageType].Inventory == null) return 0;
            return _storageItemsLookup[storageType].Inventory.GetSpaceFor(p_item);
        }

        public int GetSpaceFor(ItemSchemeSO p_scheme) {
            if (p_scheme == null) return 0;
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_scheme.Data.Category.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            if (storageType == null || _storageItemsLookup[storageType].Inventory == null) return 0;
            return _storageItemsLookup[storageType].Inventory.GetSpaceFor(p_scheme);
        }

        /// <summary>
        /// Adds up the free space for this resource across every registered building. With no
        /// buildings the result is 0.
        /// </summary>
        public int GetSpaceFor(LargeResourceTypeSO p_largeResourceType) {
            int space = 0;
            foreach (IStorage storage in _storages) {
                space += storage.GetLargeResourceFreeSpace(p_largeResourceType);
            }
            return space;
        }

        /// <summary>
        /// Routes the stack to the main inventory of the storage type that allows its item type.
        /// Returns false if there is no such type or no inventory, or if the inventory refuses the
        /// stack.
        /// </summary>
        public bool Add(ItemStack p_stack) {
            if (p_stack == null) return false;
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_stack.Item.ItemCategory.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            if (storageType == null) return false;
            if (_storageItemsLookup[storageType].Inventory == null) return false;
            return _storageItemsLookup[storageType].Inventory.Add(p_stack);
        }

        /// <summary>
        /// This and the Remove and HasItem overloads below all use the same routing. A missing
        /// storage type or inventory gives false before the inventory is touched.
        /// </summary>
        public bool Remove(ItemStack p_stack) {
            if (p_stack == null) return false;
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_stack.Item.ItemCategory.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            return storageType != null && _storageItemsLookup?[storageType].Inventory != null && _storageItemsLookup[storageType].Inventory.Remove(p_stack);
        }

        public bool Remove(ItemReference p_itemReference) {
            if (p_itemReference == null) return false;
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_itemReference.ItemScheme.Data.Category.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            return storageType != null && _storageItemsLookup?[storageType].Inventory != null && _storageItemsLookup[storageType].Inventory.Remove(p_itemReference);
        }

        public bool Remove(ItemSchemeSO p_schemeSO, string p_guid = "", int p_amount = 1) {
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_schemeSO.Data.Category.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            return storageType != null && _storageItemsLookup?[storageType].Inventory != null && _storageItemsLookup[storageType].Inventory.Remove(p_schemeSO, p_guid, p_amount);
        }

        public bool Remove(Item p_item, int p_amount = 1) {
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_item.ItemCategory.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            return storageType != null && _storageItemsLookup?[storageType].Inventory != null && _storageItemsLookup[storageType].Inventory.Remove(p_item, p_amount);
        }

        public bool HasItem(ItemStack p_stack) {
            if (p_stack == null) return false;
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_stack.Item.ItemCategory.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            return storageType != null && _storageItemsLookup?[storageType].Inventory != null && _storageItemsLookup[storageType].Inventory.HasItem(p_stack);
        }

        public bool HasItem(ItemReference p_itemReference) {
            if (p_itemReference == null) return false;
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_itemReference.ItemScheme.Data.Category.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            return storageType != null && _storageItemsLookup?[storageType].Inventory != null && _storageItemsLookup[storageType].Inventory.HasItem(p_itemReference, "", 1);
        }

        /// <summary>
        /// Only Uint1 of the id is used to find the item scheme; the stack is then looked up
        /// through the scheme.
        /// </summary>
        public ItemStack GetStack(UlongID p_itemId) {
            ItemSchemeSO scheme = _itemsDatabase.GetElementByID(p_itemId.Uint1, true);
            return GetStack(scheme);
        }

        public ItemStack GetStack(ItemSchemeSO p_scheme) {
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_scheme.Data.Category.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            if (storageType == null || _storageItemsLookup[storageType].Inventory == null) return null;
            return _storageItemsLookup[storageType].Inventory.GetStack(p_scheme);
        }

        public ItemStack[] GetStacks(ItemSchemeSO p_scheme) {
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_scheme.Data.Category.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            if (storageType == null || _storageItemsLookup[storageType].Inventory == null) return null;
            return _storageItemsLookup[storageType].Inventory.GetStacks(p_scheme);
        }

        public ItemStack[] GetStacks(ItemCategorySO p_searchingCategory) {
            ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(p_searchingCategory.TypeID, true);
            StorageTypeSO storageType = GetStorageType(itemType);
            if (storageType == null || _storageItemsLookup[storageType].Inventory == null) return null;
            return _storageItemsLookup[storageType].Inventory.GetStacks(p_searchingCategory);
        }

        /// <summary>
        /// Adds up the amounts of every stack of the scheme in its storage type's inventory.
        /// Returns 0 when no inventory answers.
        /// </summary>
        public int GetItemAmount(ItemSchemeSO p_item) {
            ItemStack[] itemStacks = GetStacks(p_item);
            if (itemStacks == null) return 0;
            return itemStacks.Sum(x => x.Amount);
        }

        /// <summary>
        /// Fills buildings in set order. Each one gets the smaller of its free space and what is
        /// still owed. Example: 5 owed, buildings with 3 and 4 free get 3 and 2, giving true. If
        /// buildings run out first it returns false, but amounts already added stay.
        /// </summary>
        public bool AddLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1) {
            foreach (IStorage storage in _storages) {
                int added = Mathf.Min(storage.GetLargeResourceFreeSpace(p_largeResourceType), p_amount);
                if (storage.AddLargeResource(p_largeResourceType, added)) {
                    p_amount -= added;
                }
                if (p_amount <= 0) return true;
            }
            return false;
        }

        public bool RemoveLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1) {
            // Checks the total across all buildings first, so a request larger than the total
            // fails before any building is drained.
            if (!HasLargeResource(p_largeResourceType, p_amount)) return false;
            foreach (IStorage storage in _storages) {
                int removed = Mathf.Min(storage.GetLargeResourceAmount(p_largeResourceType), p_amount);
                if (storage.RemoveLargeResource(p_largeResourceType, removed)) {
                    p_amount -= removed;
                }
                if (p_amount <= 0) return true;
            }
            return false;
        }

        /// <summary>
        /// Stops at the first building where the running total reaches the requested amount. With
        /// no buildings it returns false even for amounts of 0 or less.
        /// </summary>
        public bool HasLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1) {
            int amount = 0;
            foreach (IStorage storage in _storages) {
                amount += storage.GetLargeResourceAmount(p_largeResourceType);
                if (amount >= p_amount) {
                    return true;
                }
            }
            return false;
        }

        public int GetLargeResource(LargeResourceTypeSO p_largeResourceType) {
            int amount = 0;
            foreach (IStorage storage in _storages) {
                amount += storage.GetLargeResourceAmount(p_largeResourceType);
            }
            return amount;
        }

        /// <summary>
        /// For each stack that has room, takes the Storage recorded on its type's capacity entry,
        /// which is the building that holds that type's main inventory. Each storage appears once
        /// in the result.
        /// </summary>
        public List<IStorage> GetStoragesForItems(IInventoryObjectManager p_inventory) {
            List<IStorage> storages = new List<IStorage>();
            foreach (ItemStack stack in p_inventory.GetAllStacks()) {
                if (GetSpaceFor(stack.Item) == 0) continue;
                ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(stack.Item.ItemCategory.TypeID, true);
                StorageTypeSO storageType = GetStorageType(itemType);
                StorageCapacity capacity = _storageItemsLookup[storageType];
                if (!storages.Contains(capacity.Storage)) {
                    storages.Add(capacity.Storage);
                }
            }
            return storages;
        }

        /// <summary>
        /// Skips stacks with no room. For each other stack, picks the registered building of the
        /// matching storage type that lies nearest to the point, and adds each building only once.
        /// </summary>
        public List<IStorage> GetClosestStoragesForItems(IEnumerable<ItemStack> p_itemStacks, Vector3 p_point) {
            List<IStorage> storages = new List<IStorage>();
            foreach (ItemStack itemStack in p_itemStacks) {
                if (GetSpaceFor(itemStack.Item) == 0) continue;
                ItemTypeSO itemType = _itemTypesDatabase.GetElementByID(itemStack.Item.ItemCategory.TypeID, true);
                StorageTypeSO storageType = GetStorageType(itemType);
                IStorage storage = _storages
                    .Where(storage => storage.Config.StorageType == storageType)
                    .OrderBy(storage => Vector3.Distance(storage.Container.GameObject.transform.position, p_point))
                    .First();
                if (!storages.Contains(storage)) {
                    storages.Add(storage);
                }
            }
            return storages;
        }

        /// <summary>
        /// Only buildings with free space for the resource are considered. Resources with no such
        /// building add nothing to the result.
        /// </summary>
        public List<IStorage> GetClosestStoragesForLargeResources(IEnumerable<LargeResourceTypeSO> p_largeResources, Vector3 p_point) {
            List<IStorage> storages = new List<IStorage>();
            foreach (LargeResourceTypeSO largeResource in p_largeResources) {
                IStorage storage = _storages
                    .Where(storage => storage.GetLargeResourceFreeSpace(largeResource) > 0)
                    .OrderBy(storage => Vector3.Distance(storage.Container.GameObject.transform.position, p_point))
                    .FirstOrDefault();
                if (storage != null && !storages.Contains(storage)) {
                    storages.Add(storage);
                }
            }
            return storages;
        }

        /// <summary>
        /// Needs at least one registered building, since First throws on an empty sequence.
        /// </summary>
        public IStorage GetClosestStorage(Vector3 p_point) {
            return _storages
                .OrderBy(storage => Vector3.Distance(storage.Container.GameObject.transform.position, p_point))
                .First();
        }

        /// <summary>
        /// Returns the first storage type, in database order, whose allowed types include the item
        /// type. When an item type is allowed by several storage types, the earlier one always
        /// wins. Returns null when no storage type allows it.
        /// </summary>
        private StorageTypeSO GetStorageType(ItemTypeSO p_itemType) {
            for (int i = 0; i < _storageTypesDatabase.Elements.Length; i++) {
                StorageTypeSO storageType = _storageTypesDatabase.Elements[i];
                if (storageType.AllowedTypes.Any(x => x == p_itemType)) return storageType;
            }
            return null;
        }

        private void LargeResourcesChangedHandler() {
            OnLargeResourcesChanged?.Invoke();
        }

        /// <summary>
        /// Writes one runtime register per stack, whose save callback writes the stack later when
        /// the register is saved. The map from storage type element id to those register ids is
        /// stored at key 0u. Types without a storage building are left out, so their stacks are not
        /// written.
        /// </summary>
        private void Save(ISaveRegisterController p_register) {
            Dictionary<UintID, Guid[]> storages = new Dictionary<UintID, Guid[]>();
            foreach (var (storageType, capacity) in _storageItemsLookup) {
                if (capacity.Storage == null) continue;

                List<ItemStack> stacks = capacity.Inventory.GetAllStacks();
                List<Guid> stackRegisterIds = new List<Guid>();
                foreach (ItemStack itemStack in stacks) {
                    // The constant string passed here is the register type given to every stack
                    // register; it must be the same value the loader expects for these registers.
                    Guid registerId = p_register.CreateRuntimeRegister("451e793c-5952-4aeb-a1de-0c97e9f911ef");
                    p_register.SubscribeRuntimeRegisterSaveCallback(registerId, (register) => {
                        itemStack.Save(register, _itemsDatabase);
                    });
                    stackRegisterIds.Add(registerId);
                }
                storages[storageType.ElementID] = stackRegisterIds.ToArray();
            }
            p_register.SetValue(0u, storages, true);
        }

        /// <summary>
        /// Reads the map written by Save. Unknown storage type ids are logged and skipped. The list
        /// is placed in _loadedItems before any callback runs, so stacks loaded later by the
        /// callbacks land in that list. AddLoadedItemsToStorage then moves them into the chest
        /// inventory.
        /// </summary>
        private void Load(ILoadRegisterController p_register) {
            Dictionary<UintID, Guid[]> storages = p_register.GetValue<Dictionary<UintID, Guid[]>>(0u, true);
            foreach (var (storageTypeID, stackRegisterIds) in storages) {
                StorageTypeSO storageType = _storageTypesDatabase.GetElementByID(storageTypeID, false);
                if (storageType == null) {
                    Debug.LogError($"Failed to find storage type of ID \"{storageTypeID}\"");
                    continue;
                }

                List<ItemStack> itemList = new List<ItemStack>();
                // Assigning by indexer replaces any list already waiting for this type instead of
                // adding to it.
                _loadedItems[storageType] = itemList;

                foreach (Guid registerId in stackRegisterIds) {
                    p_register.SubscribeRuntimeRegisterLoadCallback(registerId, (register) => {
                        ItemStack.CreateAndLoad(register, Container, _itemsDatabase, (itemStack) => {
                            itemList.Add(itemStack);
                        });
                    });
                }
            }
        }
    }
}
