/*
 * Uses one item of a chosen category on behalf of a character, taken from the character's
 * inventory or from storages. The instruction resolves the character's container and passes it,
 * with the category and a count of one, to the shared items utility.
 */
using System;
using System.Threading.Tasks;
using ElleLia.Core.Extensions;
using ElleLia.VF.Items.Data;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Title("Use Category Item From Inventory Or Storages")]
    [Category("EVVOVO/Use Category Item From Inventory Or Storages")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]

    [Serializable]
    [VersionAttribute(1, 0, 2)]

    public class InstructionUseCategoryItemFromInventoryOrStorages : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
        /// <summary>
        /// This is a category rather than a single item scheme, so which concrete item is used is
        /// decided inside the utility.
        /// </summary>
        [SerializeField] protected ItemCategorySO _itemCategory;

        public override string Title => "Use Category Item From Inventory Or Storages";

        protected override Task Run(Args p_args)
        {
            var container = _character.GetContainer(p_args);
            // The count is fixed at one per run, and the utility's outcome is not used.
            ItemsUtility.UseCategoryItemFromInventoryOrStorages(container, _itemCategory, 1);
            return DefaultResult;
        }
    }
}
