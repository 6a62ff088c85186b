/*
 * Workplace condition that is true only when the character's workplace supports goods storage and
 * its storage controller reports this character's workplace manager as assigned to store goods.
 * Any other workplace gives false.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable]
    [Version(1, 0, 2)]
    [Title("Is Assigned To Store Workplace Goods")]
    [Category("EVVOVO/Workplace/Is Assigned To Store Workplace Goods")]
    [Image(typeof(IconVector3), ColorTheme.Type.Green)]
    public class ConditionIsAssignToStoreWorkplaceGoods : ObjectContainerCondition<IWorkplaceAiManager>
    {
        protected override string Summary => $"{_character} Is Assigned To Store Workplace Goods";

        protected override bool Result(Args p_args, IObjectContainer p_container, IWorkplaceAiManager p_manager)
        {
            // A null Workplace also fails this pattern match, so an unassigned character gives
            // false.
            if (p_manager.Workplace is not IBuildingGoodsStorageControllable a_building) return false;
            return a_building.GoodsStorageController.IsAssignToStoreGoods(p_manager);
        }
    }
}
