/*
 * Contract for the scene-level settlement AI manager, which ticks alongside initialize and
 * dispose. It holds a read-only list of settlers that is changed through AddSettler and
 * RemoveSettler, with matching events. It also exposes the conversation and idle controllers, a
 * way to redistribute settlers to a house, and separate events for adding and removing a settler
 * from a home.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlementAiSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement, ITickElement
    {
        SettlementConversationAiController ConversationController { get; }

        SettlementIdleAiController IdleController { get; }

        IReadOnlyList<ISettlerAiManager> Objects { get; }

        /// <summary>
        /// Additions and removals of settlers are made through these two methods, since the list is
        /// exposed only as IReadOnlyList.
        /// </summary>
        void AddSettler(ISettlerAiManager p_aiObject);

        void RemoveSettler(ISettlerAiManager p_aiObject);

        void RedistributeSettlersToHouse(IHouseBuildingManager p_house);

        event Action<ISettlerAiManager> OnAddSettler;
        
        event Action<ISettlerAiManager> OnRemoveSettler;

        event Action<ISettlerAiManager> OnAddSettlerToHome;

        event Action<ISettlerAiManager> OnRemoveSettlerFromHome;
    }
}
