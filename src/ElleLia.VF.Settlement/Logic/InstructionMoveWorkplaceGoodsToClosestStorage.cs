/*
 * Has the goods held at a character's workplace moved to the scene storage nearest the character.
 * The instruction takes the workplace from the character's workplace AI manager, and the storage
 * from the scene storage manager. It then hands that storage to the workplace's goods storage
 * controller.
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
    [Title("Move Workplace Goods To Closest Storage")]
    [Category("EVVOVO/Workplace/Move Workplace Goods To Closest Storage")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]

    [Serializable]
    [VersionAttribute(1, 0, 2)]

    public class InstructionMoveWorkplaceGoodsToClosestStorage : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();

        public override string Title => $"{_character} Move Workplace Goods To Closest Storage";

        protected override Task Run(Args p_args)
        {
            var container = _character.GetContainer(p_args);
            var workplaceManager = container.GetElement<IWorkplaceAiManager>(false);
            // The storage manager is looked up before the workplace check, even though it is used
            // only after that check passes.
            var storageManager = container.Scene.GetElement<IStorageSceneManager>(true);
            if (workplaceManager is not { Workplace: IBuildingGoodsStorageControllable goodsContainer })
            {
                return DefaultResult;
            }

            // Distance is measured from the character's own position, not the workplace's, so the
            // choice depends on where the character is standing.
            var closestStorage = storageManager.GetClosestStorage(container.GameObject.transform.position);
            goodsContainer.GoodsStorageController.MoveGoodsToStorage(closestStorage);

            return DefaultResult;
        }
    }
}
