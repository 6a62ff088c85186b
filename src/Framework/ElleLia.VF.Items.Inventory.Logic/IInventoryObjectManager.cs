/*
 * Declares the per-object inventory contract used by the scene, pouch and lootable managers. It
 * covers adding and removing items by stack, scheme, reference or item, querying amounts, stacks
 * and free space, and a weight limit that can be bypassed or raised by subscribers.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public interface IInventoryObjectManager : ILogicManager<IObjectContainer>
    {
        InventoryData Data { get; }
        /// <summary>
        /// Stacks grouped first by item ID and then by a guid string, so items that share an ID but
        /// differ in guid stay in separate stacks.
        /// </summary>
        IDictionary<UlongID, Dictionary<string, ItemStack>> ItemStacksLookup { get; }
        bool IsEmpty { get; }
        bool ForceIgnoreMaxWeight { get; set; }
        bool CanSaveObject { get; set; }

        event Action OnInventoryUpdate;
        /// <summary>
        /// Each subscriber returns an amount added to the base max weight, and the returns of all
        /// subscribers are summed.
        /// </summary>
        event Func<float> OnGetMaxWeightModifier;

        bool Add(ItemStack p_stack);
        void Add(List<ItemStack> p_stacks);
        bool Add(ItemSchemeSO p_scheme, string p_guid, int p_amount);
        bool Add(Item p_item, int p_amount);
        bool Add(Item p_item, ref ItemStack p_stack);

        bool Remove(ItemStack p_stack);
        bool Remove(ItemReference p_reference);
        bool Remove(ItemSchemeSO p_scheme);
        bool Remove(ItemSchemeSO p_scheme, string p_guid, int p_amount);
        bool Remove(Item p_item, int p_amount);
        void RemoveAll();

        bool HasItem(ItemStack p_stack);
        bool HasItem(ItemReference p_reference, string p_guid, int p_amount);
        ItemStack GetStack(ItemSchemeSO p_scheme);
        ItemStack[] GetStacks(ItemSchemeSO p_scheme);
        ItemStack[] GetStacks(ItemCategorySO p_category);
        ItemStack[] GetStacks(ItemCategorySO[] p_categories);
        List<ItemStack> GetAllStacks();
        int GetItemAmount(ItemSchemeSO p_scheme);
        int GetSpaceFor(Item p_item);
        int GetSpaceFor(ItemSchemeSO p_scheme);
        bool IsSpaceSufficient(float p_weight);
    }
}
