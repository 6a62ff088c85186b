/*
 * Base for visual-scripting instructions that queue an action on a settler. Run resolves the
 * character and fetches its settler-actions manager and the scene's settler-actions scene manager.
 * It then asks the subclass for an action controller and queues it unless the result is null.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System.Threading.Tasks;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public abstract class InstructionQueueSettlerAction : Instruction
    {
        [SerializeField]
        protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

        protected ISettlerActionsSceneManager _settlerActionsSceneManager;

        public override string Title => "Queue Settler Action";

        protected override Task Run(Args p_args)
        {
            IObjectContainer container = _character.GetContainer(p_args);
            var settlerController = container.GetElement<ISettlerActionsObjectManager>(true);
            // Stored in the field before GetActionController is called, so subclasses can use it
            // while building the action.
            _settlerActionsSceneManager = container.Scene.GetElement<ISettlerActionsSceneManager>(true);
            var settlerAction = GetActionController(settlerController);
            if (settlerAction != null)
            {
                settlerController.QueueAction(settlerAction);
            }
            return DefaultResult;
        }

        protected abstract SettlerActionController GetActionController(ISettlerActionsObjectManager p_settlerActionsObjectManager);
    }
}
