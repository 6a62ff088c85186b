/*
 * Has a settler perform a workplace action at its assigned workplace. The workplace must also be
 * an IConstructionImplementer so that its container can supply the building's action manager,
 * which picks a usable Workplace-type action. No workplace, another workplace type or no free
 * action returns null, and then nothing runs.
 */
using ElleLia.Core.Extensions;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;

namespace ElleLia.VF.Settlement.Logic
{
    [System.Serializable]
    [Version(1, 0, 2)]
    [Title("Execute Settler Workplace Action")]
    [Category("EVVOVO/Workplace/Execute Settler Workplace Action")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    public class InstructionExecuteSettlerWorkplaceAction : InstructionExecuteSettlerAction
    {
        public override string Title => "Execute Settler Workplace Action";

        protected override SettlerActionController GetActionController(Args p_args, ISettlerActionsObjectManager p_settlerActionsObjectManager)
        {
            var workplaceManager = p_settlerActionsObjectManager.Container.GetElement<IWorkplaceAiManager>(true);
            IWorkplaceBuilingManager workplaceConstruction = workplaceManager.Workplace;
            if (workplaceConstruction == null) { return null; }
            // Only implementers expose the Container used below.
            if (!(workplaceConstruction is IConstructionImplementer)) { return null; }

            var constructionImplementer = workplaceConstruction as IConstructionImplementer;
            var actionsManager = constructionImplementer.Container.GetElement<ISettlerActionsBuildingManager>(true);
            return actionsManager.GetActionForSettler(p_settlerActionsObjectManager, SettlerActionType.Workplace);
        }
    }
}
