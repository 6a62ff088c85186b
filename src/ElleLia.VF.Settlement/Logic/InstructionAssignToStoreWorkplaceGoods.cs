/*
 * Asks the character's workplace to send the character to store goods, but only when that
 * workplace has a goods storage controller that reports goods waiting. The instruction reads the
 * character's workplace AI manager, type-checks the workplace, and then checks the need before
 * assigning.
 */
using System;
using System.Threading.Tasks;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Title("Try Assign To Store Workplace Goods")]
    [Category("EVVOVO/Workplace/Try Assign To Store Workplace Goods")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]

    [Serializable]
    [VersionAttribute(1, 0, 2)]

    public class InstructionAssignToStoreWorkplaceGoods : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();

        public override string Title => $"Try Assign {_character} To Store Workplace Goods";

        protected override Task Run(Args p_args)
        {
            var container = _character.GetContainer(p_args);
            var workplaceManager = container.GetElement<IWorkplaceAiManager>(false);
            // Both a missing manager and a workplace without storage control fall through here, so
            // the instruction finishes with no effect.
            if (workplaceManager is not { Workplace: IBuildingGoodsStorageControllable storageProducer })
            {
                return DefaultResult;
            }

            // The assignment is made only when there are goods to store, which keeps workers from
            // being assigned with nothing to carry.
            if (storageProducer.GoodsStorageController.NeedToStoreGoods())
            {
                storageProducer.GoodsStorageController.AssignToStoreGoods(workplaceManager);
            }

            return DefaultResult;
        }
    }
}
