/*
 * Sends a settler to rest, preferring a rest spot in its house and otherwise creating a temporary
 * rest action. The temporary one takes the position and rotation of a randomly chosen eligible
 * idle action, or the settler's own transform when no idle action qualifies. A settler therefore
 * always gets an action here.
 */
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [System.Serializable]
    [Version(1, 0, 2)]
    [Title("Execute Settler Rest Action")]
    [Category("EVVOVO/Execute Settler Rest Action")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    public class InstructionExecuteSettlerRestAction : InstructionExecuteSettlerAction
    {
        public override string Title => "Execute Settler Rest Action";

        protected override SettlerActionController GetActionController(Args p_args, ISettlerActionsObjectManager p_settlerActionsObjectManager)
        {
            var aiManager = p_settlerActionsObjectManager.Container.GetElement<ISettlerAiManager>(true);
            if (aiManager.House != null)
            {
                var actionsBuildingManager = aiManager.House.Container.GetElement<ISettlerActionsBuildingManager>(true);
                // A house whose rest spots are all taken or unreachable falls through to the
                // temporary action.
                var restActionController = actionsBuildingManager.GetActionForSettler(p_settlerActionsObjectManager, Data.SettlerActionType.Rest);
                if (restActionController != null)
                {
                    return restActionController;
                }
            }
            return CreateTempRestAction(p_settlerActionsObjectManager);
        }

        private SettlerActionController CreateTempRestAction(ISettlerActionsObjectManager p_settlerActionsObjectManager)
        {
            ISettlerActionsSceneManager sceneManager = p_settlerActionsObjectManager.Container.Scene.GetElement<ISettlerActionsSceneManager>(true);
            // The idle action is used only for its transform; it is neither taken nor changed.
            SettlerActionController idleAction = sceneManager.GetActionForSettler(p_settlerActionsObjectManager, Data.SettlerActionType.Idle);
            if (idleAction == null)
            {
                Transform settlerTransform = p_settlerActionsObjectManager.Container.GameObject.transform;
                // The scene manager adds the new controller to its list and marks it temporary.
                return sceneManager.CreateTempRestAction(settlerTransform.position, settlerTransform.rotation);
            }
            Transform idleActionTransform = idleAction.ActionReference.gameObject.transform;
            return sceneManager.CreateTempRestAction(idleActionTransform.position, idleActionTransform.rotation);
        }
    }
}
