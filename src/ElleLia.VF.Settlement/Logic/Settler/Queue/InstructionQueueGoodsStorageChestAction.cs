/*
 * Queue instruction that gives a settler a chest action at the storage picked by its workplace's
 * goods storage controller. Nothing is queued when the workplace cannot control goods storage or
 * no storage is returned.
 */
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable]
    [Version(1, 0, 2)]
    [Title("Queue Goods Storage Chest Action")]
    [Category("EVVOVO/Queue Goods Storage Chest Action")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    public class InstructionQueueGoodsStorageChestAction : InstructionQueueSettlerAction
    {
        public override string Title => "Queue Goods Storage Chest Action";

        protected override SettlerActionController GetActionController(ISettlerActionsObjectManager p_settlerActionsObjectManager)
        {
            var workManager = p_settlerActionsObjectManager.Container.GetElement<IWorkplaceAiManager>(true);

            if(workManager.Workplace is not IBuildingGoodsStorageControllable buildingGoodsStorageControllable)
            {
                return null;
            }

            var storage = buildingGoodsStorageControllable.GoodsStorageController.GetStorageToMoveGoods(workManager);

            if(storage == null)
            {
                return null;
            }

            // The chosen storage building's own settler-actions manager builds the Chest action
            // for this settler, so the settler is sent to that storage rather than to its
            // workplace.
            return storage.Container.GetElement<ISettlerActionsBuildingManager>(true).GetActionForSettler(p_settlerActionsObjectManager, Data.SettlerActionType.Chest);
        }
    }
}
