/*
 * Visual-scripting condition that is true when stacks of one item scheme exist in the character's
 * own inventory, in the chest of its assigned workplace, or in any scene storage. The sources are
 * tried in that order, and the search stops at the first one that returns a non-empty array.
 */
using System;
using ElleLia.Core.Extensions;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable]
    [Version(1, 0, 2)]
    [Title("Has item in inventory or storages")]
    [Category("EVVOVO/Has item in inventory or storages")]
    [Image(typeof(IconVector3), ColorTheme.Type.Green)]
    public class ConditionHasItemInInventoryOrStorages : Condition
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create(); 
        [SerializeField] protected ItemSchemeSO _itemScheme;

        protected override string Summary => $"Has {_character} Item in inventory or storages";

        protected override bool Run(Args p_args)
        {
            var a_container = _character.GetContainer(p_args);

            var a_inventoryManager = a_container.GetElement<IInventoryObjectManager>(true);
            var a_workplaceManager = a_container.GetElement<IWorkplaceAiManager>(true);
            var a_storagesManager = a_container.Scene.GetElement<IStorageSceneManager>(true);

            // A null array and an empty array are treated alike, so either one moves the search on
            // to the next source.
            var a_stacks = a_inventoryManager.GetStacks(_itemScheme);
            if (a_stacks == null || a_stacks.Length == 0)
                a_stacks = GetWorkplaceStacks(a_workplaceManager.Workplace);

            if (a_stacks == null || a_stacks.Length == 0)
                a_stacks = a_storagesManager.GetStacks(_itemScheme);

            return a_stacks != null && a_stacks.Length != 0;
        }

        private ItemStack[] GetWorkplaceStacks(IWorkplaceBuilingManager p_workplaceManager)
        {
            // A workplace that is null, lacks the chest capability or has no chest yields null, so
            // Run falls through to the scene storages.
            if (p_workplaceManager is not IBuildingChestable { Chest: not null } a_chestable) return null;
            return a_chestable.Chest.Inventory.GetStacks(_itemScheme);
        }
    }
}
