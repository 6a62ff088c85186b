/*
 * Visual-scripting condition that is true when the target character can reach at least one item of
 * the chosen category. The search runs through ItemsUtility, which checks the character's
 * inventory, then its workplace chest, then the scene storages.
 */
using System;
using ElleLia.Core.Extensions;
using ElleLia.VF.Items.Data;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;
 
namespace ElleLia.VF.Settlement.Logic
{
    [Serializable]
    [Version(1, 0, 2)]
    [Title("Has category item in inventory or storages")]
    [Category("EVVOVO/Has category item in inventory or storages")]
    [Image(typeof(IconVector3), ColorTheme.Type.Green)]
    public class ConditionHasCategoryItemInInventoryOrStorages : Condition
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create(); 
        [SerializeField] protected ItemCategorySO _itemCategory;

        protected override string Summary => $"Has {_character} Category Item in inventory or storages";

        protected override bool Run(Args p_args)
        {
            var a_container = _character.GetContainer(p_args);
            // A null result means none of the three sources held a stack of that category.
            return ItemsUtility.GetCategoryItemFromInventoryOrStorages(a_container, _itemCategory) != null;
        }
    }
}
