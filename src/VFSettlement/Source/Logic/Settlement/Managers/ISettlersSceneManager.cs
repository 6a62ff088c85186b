/*
 * Contract for the scene-level settlers manager. It exposes the config, the scheme database, the
 * read-only list of alive settlers, and the appearing and leaving controllers. Events report list
 * updates and workplace changes. Factory methods find the nearest settler, optionally filtered,
 * and create a settler from a scheme at a given position, with switches for a random cloth set and
 * saving.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlersSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        SettlersSceneConfigSO Config { get; }

        SettlerSchemesDatabaseSO SettlersDatabase { get; }

        IReadOnlyList<ISettlerAiManager> AliveSettlers { get;  }

        SettlersAppearingController AppearingController { get; }

        SettlersLeavingController LeavingController { get; }

        event Action OnAliveSettlersListUpdate;

        event Action<ISettlerAiManager> OnSettlerChangedWorkplace;
        
        event BoolDelegate<ISettlerAiManager> OnIsSettlerWarrior;

        #region Factory

        ISettlerAiManager GetNearestSettler(UnityEngine.Vector3 p_position);

        /// <summary>
        /// Takes the same position as the overload above, plus a predicate over ISettlerAiManager
        /// that returns a bool for each settler passed to it.
        /// </summary>
        ISettlerAiManager GetNearestSettler(UnityEngine.Vector3 p_position, Func<ISettlerAiManager, bool> p_filterFunc);

        ISettlerAiManager CreateSettler(SettlerSchemeSO p_settlerScheme, bool p_equipRandomClothSet, UnityEngine.Vector3 p_position, bool p_saveIt);

        #endregion

        /// <summary>
        /// Paired with the OnIsSettlerWarrior event, whose handler type is
        /// BoolDelegate&lt;ISettlerAiManager&gt;.
        /// </summary>
        bool IsSettlerWarrior(ISettlerAiManager p_settler);
    }
}
