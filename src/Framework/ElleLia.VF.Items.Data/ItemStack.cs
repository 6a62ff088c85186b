/*
 * Pairs an Item with an amount; weight is the item's weight times the amount. Save writes the
 * scheme ID, variant, guid and amount under keys 0 to 3, then appends the item's own state.
 * CreateAndLoad reads the same keys, rebuilds the item from the database scheme and passes the new
 * stack to a callback.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    public class ItemStack
    {
        public Item Item { get; }
        public int Amount { get; set; }
        public float Weight => Item.Weight * Amount;

        public ItemStack(ISceneContainer p_scene, Item p_item, int p_amount)
        {
            Item = p_item;
            Amount = p_amount;
        }

        /// <summary>
        /// Copies the Item reference, so both stacks share one item instance and only their amounts
        /// are independent.
        /// </summary>
        public ItemStack(ItemStack p_stack)
        {
            Item = p_stack.Item;
            Amount = p_stack.Amount;
        }

        public void Save(ISaveRegisterController p_register, ItemsDatabaseSO p_database)
        {
            p_register.SetValue(0u, Item.Scheme.ElementID.Value);
            p_register.SetValue(1u, Item.Variant);
            p_register.SetValue(2u, Item.Guid);
            p_register.SetValue(3u, Amount);
            Item.SaveState(p_register);
        }

        public static void CreateAndLoad(ILoadRegisterController p_register, ISceneContainer p_scene, ItemsDatabaseSO p_database, Action<ItemStack> p_onLoaded)
        {
            uint schemeID = p_register.GetValue<uint>(0u);
            ItemSchemeSO scheme = p_database.GetElementByID(schemeID, false);
            // An unknown scheme ID logs an error and returns without invoking p_onLoaded, so the
            // caller receives no stack.
            if (scheme == null)
            {
                Debug.LogError($"Failed to load item stack: no item scheme of ID \"{schemeID}\"");
                return;
            }

            Item item = scheme.CreateEntityInstance(p_scene, p_register.GetValue<uint>(1u), p_register.GetValue<string>(2u));
            item.LoadState(p_register);
            p_onLoaded?.Invoke(new ItemStack(p_scene, item, p_register.GetValue<int>(3u)));
        }
    }
}
