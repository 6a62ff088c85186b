/*
 * Contract for the settlement-wide storage manager. It exposes the config, the construction
 * manager, per-storage-type capacity lookups and the large resources database. Items are added,
 * removed, checked and counted through ItemStack, ItemReference, Item or scheme overloads. Large
 * resources have their own add, remove, check and amount methods. Helpers pick storages near a
 * point or for an inventory's items and move inventories into storage, and five read-write
 * additional-consumption amounts come with a single aggregate flag.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.InteractionControls.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Items.Inventory.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IStorageSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        StorageSceneConfigSO Config { get; }

        IConstructionSceneManager Constructions { get; }

        IReadOnlyDictionary<StorageTypeSO, StorageCapacity> StorageItemsLookup { get; }

        LargeResourcesDatabaseSO LargeResourcesDatabase { get; }
        
        event Action OnStorageAssigned;

        event Action OnLargeResourcesChanged;

        /// <summary>
        /// The three overloads accept an item instance, an item scheme or a large resource type,
        /// and each returns an integer space.
        /// </summary>
        int GetSpaceFor(Item p_item);

        int GetSpaceFor(ItemSchemeSO p_scheme);

        int GetSpaceFor(LargeResourceTypeSO p_largeResourceType);
        
        bool Add(ItemStack p_stack);

        bool Remove(ItemStack p_stack);

        bool Remove(ItemReference p_itemReference);

        /// <summary>
        /// p_amount defaults to 1 here and in the Item overload, so a call without it removes one
        /// unit; the bool carries the outcome.
        /// </summary>
        bool Remove(ItemSchemeSO p_schemeSO, string p_guid = "", int p_amount = 1);

        bool Remove(Item p_item, int p_amount = 1);

        bool HasItem(ItemStack p_stack);

        bool HasItem(ItemReference p_itemReference);

        /// <summary>
        /// Looks up a single stack by UlongID or by scheme, while GetStacks returns arrays filtered
        /// by scheme or by category.
        /// </summary>
        ItemStack GetStack(UlongID p_itemID);

        ItemStack GetStack(ItemSchemeSO p_scheme);

        ItemStack[] GetStacks(ItemSchemeSO p_scheme);

        ItemStack[] GetStacks(ItemCategorySO p_category);

        int GetItemAmount(ItemSchemeSO p_scheme);
        
        bool AddLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1);

        bool RemoveLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1);

        bool HasLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1);

        int GetLargeResource(LargeResourceTypeSO p_largeResourceType);
        
        /// <summary>
        /// These return mutable List&lt;IStorage&gt; results; the closest-storage variants also
        /// take a world point, and GetClosestStorage returns a single IStorage.
        /// </summary>
        List<IStorage> GetStoragesForItems(IInventoryObjectManager p_inventory);

        List<IStorage> GetClosestStoragesForItems(IEnumerable<ItemStack> p_itemStacks, UnityEngine.Vector3 p_point);

        List<IStorage> GetClosestStoragesForLargeResources(IEnumerable<LargeResourceTypeSO> p_largeResources, UnityEngine.Vector3 p_point);
        
        IStorage GetClosestStorage(UnityEngine.Vector3 p_point);

        /// <summary>
        /// Three move variants: a plain void move, a Try form that reports success as a bool, and
        /// one whose name gives a pouch fallback.
        /// </summary>
        void MoveInventoryToStorage(IInventoryObjectManager p_inventory);

        bool TryMoveInventoryToStorages(IInventoryObjectManager p_inventory);

        void MoveInventoryToStorageWithPouchFallback(IInventoryObjectManager p_inventory);

        /// <summary>
        /// Each additional amount can be read and written, and HasAdditionalConsumption is a
        /// separate read-only query.
        /// </summary>
        int AdditionalFuel { get; set; }

        int AdditionalMeds { get; set; }

        int AdditionalNutrition { get; set; }

        int AdditionalHydration { get; set; }

        int AdditionalClothing { get; set; }

        bool HasAdditionalConsumption { get; }
    }
}
