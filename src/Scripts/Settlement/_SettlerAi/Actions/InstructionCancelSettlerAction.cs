/*
 * Cancels a settler's current action. It reads the action manager from the character's container,
 * runs the action's cancel instruction list to completion, and then releases the action. When
 * there is no current action, it does nothing.
 */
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
    [Title("Cancel Settler Action")]
    [Category("EVVOVO/Actions/Cancel Settler Action")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    public class InstructionCancelSettlerAction : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

        public override string Title => "Cancel Settler Action";

        protected override async Task Run(Args p_args)
        {
            var characterContainer = _character.GetContainer(p_args);
            var settlerActionsObjectManager = characterContainer.GetElement<ISettlerActionsObjectManager>(true);
            if (settlerActionsObjectManager.CurrentAction == null) { return; }

            // Release waits for the cancel list, so the action stays held by this settler while
            // cancelling runs.
            await settlerActionsObjectManager.CurrentAction.ActionReference.CancelActions.Run(p_args);
            settlerActionsObjectManager.ReleaseAction();
        }
    }
}
