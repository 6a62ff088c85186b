/*
 * Contract for the scene-level settler action registry. It adds and removes lists of action
 * controllers, creates temporary rest actions at a given pose, and looks up actions by settler or
 * by reference.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlerActionsSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        SettlerActionsSceneConfigSO Config { get; }

        void AddActions(List<SettlerActionController> p_actionsControllers);

        void RemoveActions(List<SettlerActionController> p_actionsControllers);

        #region Factory

        SettlerActionController CreateTempRestAction(Vector3 p_position, Quaternion p_rotation);

        #endregion

        /// <summary>
        /// Unlike the building-level GetActionForSettler, p_actionType has no default here and must
        /// always be given.
        /// </summary>
        SettlerActionController GetActionForSettler(ISettlerActionsObjectManager p_objectManager, SettlerActionType p_actionType);

        SettlerActionController GetActionController(SettlerActionReference p_actionreference);
    }
}
