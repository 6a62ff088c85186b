/*
 * Moves a fixed amount of one item into a character's inventory. The workplace chest is tried
 * first, and the scene's shared storages are tried second. Run gathers the character's inventory,
 * its workplace manager and the scene storage manager, then tries each source in turn until one
 * transfer succeeds. Each source uses the same chain: check space, remove from the source, add to
 * the character.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Title("Get Item From Storages")]
    [Category("EVVOVO/Get Item From Storages")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]

    [Serializable]
    [VersionAttribute(1, 0, 2)]

    public class InstructionGetItemFromStorages : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
        /// <summary>
        /// This count is used for the space check, the removal and the add alike.
        /// </summary>
        [SerializeField] protected int _amount = 1;
        [SerializeField] protected ItemSchemeSO _itemScheme;

        public override string Title => "Get Item From Storages";

        protected override Task Run(Args p_args)
        {
            var container = _character.GetContainer(p_args);
            var inventoryManager = container.GetElement<IInventoryObjectManager>(true);
            var workplaceManager = container.GetElement<IWorkplaceAiManager>(true);
            var storageManager = container.Scene.GetElement<IStorageSceneManager>(true);

            if (TransferFromWorkplace(inventoryManager, workplaceManager.Workplace))
            {
                return DefaultResult;
            }

            if (TransferFromStorages(inventoryManager, storageManager))
            {
                return DefaultResult;
            }

            return DefaultResult;
        }

        /// <summary>
        /// This returns false when the workplace has no chest, or the chest is null, so Run moves
        /// on to the scene storages.
        /// </summary>
        private bool TransferFromWorkplace(IInventoryObjectManager p_characterInventory, IWorkplaceBuilingManager p_workplaceManager)
        {
            if (p_workplaceManager is not IBuildingChestable { Chest: not null } chestable)
            {
                return false;
            }

            // The && chain short-circuits, so nothing is removed unless the character has room.
            // For example, with _amount 3 and space for 2, it returns false at once, the chest is
            // left untouched, and the storage path then fails the same check.
            return
                p_characterInventory.GetSpaceFor(_itemScheme) >= _amount
                && chestable.Chest.Inventory.Remove(_itemScheme, String.Empty, _amount)
                && p_characterInventory.Add(_itemScheme, String.Empty, _amount);
        }

        /// <summary>
        /// This is the fallback source. It uses the same space, remove and add order as the
        /// workplace path, but removes from the scene's storages as a whole.
        /// </summary>
        private bool TransferFromStorages(IInventoryObjectManager p_characterInventory, IStorageSceneManager p_storagesManager)
        {
            return
                p_characterInventory.GetSpaceFor(_itemScheme) >= _amount
                && p_storagesManager.Remove(_itemScheme, String.Empty, _amount)
                && p_characterInventory.Add(_itemScheme, String.Empty, _amount);
        }
    }
}
