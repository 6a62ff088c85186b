/*
 * Has a settler perform a random idle action from the scene-wide pool, skipping actions that are
 * taken, unreachable or were its last action; when none qualify, the base instruction does
 * nothing.
 */
using ElleLia.VF.Settlement.Data;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;

namespace ElleLia.VF.Settlement.Logic
{
    [System.Serializable]
    [Version(1, 0, 2)]
    [Title("Execute Settler Idle Action")]
    [Category("EVVOVO/Execute Settler Idle Action")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    public class InstructionExecuteSettlerIdleAction : InstructionExecuteSettlerAction
    {
        public override string Title => "Execute Settler Idle Action";

        protected override SettlerActionController GetActionController(Args p_args, ISettlerActionsObjectManager p_settlerActionsObjectManager)
        {
            return _settlerActionsSceneManager.GetActionForSettler(p_settlerActionsObjectManager, SettlerActionType.Idle);
        }
    }
}
