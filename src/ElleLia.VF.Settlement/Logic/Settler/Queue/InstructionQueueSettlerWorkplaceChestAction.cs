/*
 * Queue instruction that gives a settler a chest action at its own workplace building. Nothing is
 * queued when the settler has no workplace or when the workplace is not a construction
 * implementer.
 */
using ElleLia.Core.Extensions;
using ElleLia.VF.Construction.Logic;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable]
    [Version(1, 0, 2)]
    [Title("Queue Settler Workplace Chest Action")]
    [Category("EVVOVO/Workplace/Queue Settler Workplace Chest Action")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    public class InstructionQueueSettlerWorkplaceChestAction : InstructionQueueSettlerAction
    {
        public override string Title => "Queue Settler Workplace Chest Action";

        protected override SettlerActionController GetActionController(ISettlerActionsObjectManager p_settlerActionsObjectManager)
        {
            var workManager = p_settlerActionsObjectManager.Container.GetElement<IWorkplaceAiManager>(true);

            var workplace = workManager.Workplace;
            if (workplace == null)
            {
                return null;
            }

            if (workplace is not IConstructionImplementer buildingObjectManager)
            {
                return null;
            }

            // The workplace's container supplies the settler-actions building manager, which
            // creates the Chest action for this particular settler.
            return buildingObjectManager.Container.GetElement<ISettlerActionsBuildingManager>(true).GetActionForSettler(p_settlerActionsObjectManager, Data.SettlerActionType.Chest);
        }
    }
}
