/*
 * Removes one unit of an item, trying three sources in order. The character's inventory comes
 * first, then the workplace chest, and then the scene's storages. Run gathers the three managers
 * from the character's container and its scene, and stops at the first removal that reports
 * success.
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
    [Title("Remove Item From Inventory Or Storages")]
    [Category("EVVOVO/Remove Item From Inventory Or Storages")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]

    [Serializable]
    [VersionAttribute(1, 0, 2)]

    public class InstructionRemoveItemFromInventoryOrStorages : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
        /// <summary>
        /// Exactly one unit of this scheme is removed per run, and no count is exposed.
        /// </summary>
        [SerializeField] protected ItemSchemeSO _itemScheme;

        public override string Title => "Remove Item From Inventory Or Storages";

        protected override Task Run(Args p_args)
        {
            var container = _character.GetContainer(p_args);
            var inventoryManager = container.GetElement<IInventoryObjectManager>(true);
            var workplaceManager = container.GetElement<IWorkplaceAiManager>(true);
            var storageManager = container.Scene.GetElement<IStorageSceneManager>(true);

            if (inventoryManager.Remove(_itemScheme, String.Empty, 1))
            {
                return DefaultResult;
            }

            // This is reached only when the character's own inventory could not supply the unit.
            if (RemoveFromWorkplace(workplaceManager.Workplace))
            {
                return DefaultResult;
            }

            // This is the last resort, and its result is not checked, so the instruction ends the
            // same way whether or not anything was removed.
            storageManager.Remove(_itemScheme, String.Empty, 1);

            return DefaultResult;
        }

        /// <summary>
        /// This returns false when there is no chestable workplace or its chest is null, which lets
        /// Run fall through to the scene storages.
        /// </summary>
        private bool RemoveFromWorkplace(IWorkplaceBuilingManager p_workplaceManager)
        {
            if (p_workplaceManager is not IBuildingChestable { Chest: not null } chestable)
            {
                return false;
            }

            return chestable.Chest.Inventory.Remove(_itemScheme, String.Empty, 1);
        }
    }
}
