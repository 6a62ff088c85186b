/*
 * Runs the character's queued actions one after another. Each true return from TakeActionFromQueue
 * is followed by walking to and performing CurrentAction with the settler's gender, then releasing
 * it. The loop ends when TakeActionFromQueue returns false.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System.Threading.Tasks;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [System.Serializable]
    [Version(1, 0, 2)]
    [Title("Execute Queued Settler Actions")]
    [Category("EVVOVO/Actions/Execute Queued Settler Actions")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    public sealed class InstructionExecuteQueuedSettlerAction : InstructionExecuteSettlerAction
    {
        public override string Title => "Execute Queued Settler Action";

        /// <summary>
        /// Replaces the base Run, so no action is cached into _cacheAction and the scene manager
        /// field stays unset here.
        /// </summary>
        protected override async Task Run(Args p_args)
        {
            Character character = _character.Get<Character>(p_args);
            IObjectContainer characterContainer = _character.GetContainer(p_args);
            var settlerActionsObjectManager = characterContainer.GetElement<ISettlerActionsObjectManager>(true);

            while (settlerActionsObjectManager.TakeActionFromQueue())
            {
                await ExecuteAction(settlerActionsObjectManager.CurrentAction, character, characterContainer.GetElement<ISettlerAiManager>(true).BaseInfo.Gender, p_args);
                settlerActionsObjectManager.ReleaseAction();
            }
        }

        /// <summary>
        /// Never called by this class's Run; it exists only to fill the abstract member.
        /// </summary>
        protected override SettlerActionController GetActionController(Args p_args, ISettlerActionsObjectManager p_settlerActionsObjectManager)
        {
            return null;
        }
    }
}
