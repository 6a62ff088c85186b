/*
 * Keeps the scene's work stations in a list with add and remove calls and announces additions and
 * stage changes. Stages can be fetched by manager type, by config, or as the nearest stage with a
 * given config to a position. It also tracks locked item schemes, which can be queried by scheme
 * or by UintID, and raises OnLockedItemsChange for listeners.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWorkStationsSceneManager : ILogicManager<ISceneContainer>, IDisposeElement, ITickElement
    {
        IReadOnlyList<IWorkStationObjectManager> Objects { get; }

        event Action OnLockedItemsChange;
        event Action<IWorkStationObjectManager> OnObjectAdded;
        event Action<IWorkStationStageManager> OnStageChanged;

        void AddObject(IWorkStationObjectManager p_objectManager);
        void RemoveObject(IWorkStationObjectManager p_objectManager);

        /// <summary>
        /// The generic overload returns a mutable List, while the config overload returns a
        /// read-only list.
        /// </summary>
        List<T> GetStages<T>() where T : IWorkStationStageManager;
        IReadOnlyList<IWorkStationStageManager> GetStages(WorkStationStageConfigSO p_stageConfig);
        IWorkStationStageManager GetNearestStage(WorkStationStageConfigSO p_stageConfig, Vector3 p_position);

        void AddItemsToLocked(ItemSchemeSO p_item);
        void RemoveItemsFromLocked(ItemSchemeSO p_item);
        bool IsItemLocked(ItemSchemeSO p_item);
        bool IsItemLocked(UintID p_item);
    }
}
