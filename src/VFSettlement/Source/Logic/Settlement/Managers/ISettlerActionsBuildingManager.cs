/*
 * Contract for a building-level, switchable source of settler actions.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlerActionsBuildingManager : ILogicManager<IObjectContainer>, IInitializeElement, IDisposeElement, ISwitchableElement
    {
        /// <summary>
        /// A caller that leaves out p_actionType asks for a Workplace action.
        /// </summary>
        SettlerActionController GetActionForSettler(ISettlerActionsObjectManager p_objectManager, SettlerActionType p_actionType = SettlerActionType.Workplace);
    }
}
