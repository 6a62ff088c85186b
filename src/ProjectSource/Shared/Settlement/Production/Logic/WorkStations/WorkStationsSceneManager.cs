/*
 * Scene-wide registry of work stations. It ticks every registered station on each TickElement,
 * indexes their stages by stage config for lookups and nearest-stage queries, and rebroadcasts
 * each station's stage changes through OnStageChanged. Registering a station also hands its stages
 * to a fuel controller that gates their ticking. A separate set records item schemes locked from
 * creation and raises OnLockedItemsChange on every add or remove.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.Core.Time.Data;
using ElleLia.Core.Time.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationsSceneManager : LogicManager<ISceneContainer>, IWorkStationsSceneManager
    {
        public event Action OnLockedItemsChange;
        public IReadOnlyList<IWorkStationObjectManager> Objects => _objects;
        public event Action<IWorkStationObjectManager> OnObjectAdded;
        public event Action<IWorkStationStageManager> OnStageChanged;

        private readonly ITimeProjectManager _timeManager;
        /// <summary>
        /// Stage lists per config; a list is created on first use and stays, possibly empty, after
        /// its stages are removed.
        /// </summary>
        private readonly Dictionary<WorkStationStageConfigSO, List<IWorkStationStageManager>> _stagesLookup =
            new Dictionary<WorkStationStageConfigSO, List<IWorkStationStageManager>>();
        private readonly HashSet<ItemSchemeSO> _lockedToCreateItems = new HashSet<ItemSchemeSO>();
        private readonly List<IWorkStationObjectManager> _objects = new List<IWorkStationObjectManager>();
        private readonly WorkStationsFuelablesController _fuelablesController;

        public WorkStationsSceneManager(ISceneContainer p_container) : base(p_container)
        {
            _fuelablesController = new WorkStationsFuelablesController();
            _timeManager = Container.Project.GetElement<ITimeProjectManager>();
        }

        public void DisposeElement()
        {
            OnStageChanged = null;
        }

        public void TickElement()
        {
            foreach (IWorkStationObjectManager station in _objects)
            {
                station.Tick();
            }
        }

        /// <summary>
        /// Duplicates are ignored. Stage changes on the station are always approved, and each
        /// change is forwarded to OnStageChanged.
        /// </summary>
        public void AddObject(IWorkStationObjectManager p_stationManager)
        {
            if (_objects.Contains(p_stationManager))
                return;
            _objects.Add(p_stationManager);
            AddObjectStagesToLookup(p_stationManager);
            p_stationManager.OnStageChanging += _ => true;
            p_stationManager.OnStageChanged += StageChangedHandler;
            OnObjectAdded?.Invoke(p_stationManager);
        }

        /// <summary>
        /// Only a registered station is unwound: its stages leave the lookup and the fuel
        /// controller, and its change handler is unhooked.
        /// </summary>
        public void RemoveObject(IWorkStationObjectManager p_stationManager)
        {
            if (_objects.Remove(p_stationManager))
            {
                RemoveObjectStagesFromLookup(p_stationManager);
                p_stationManager.OnStageChanged -= StageChangedHandler;
            }
        }

        private bool StageChangedHandler(IWorkStationStageManager p_stageManager)
        {
            OnStageChanged?.Invoke(p_stageManager);
            return true;
        }

        private void AddObjectStagesToLookup(IWorkStationObjectManager p_stationManager)
        {

            foreach (var stageManager in p_stationManager.Stages)
            {
                if (!_stagesLookup.ContainsKey(stageManager.Config))
                    _stagesLookup.Add(stageManager.Config, new List<IWorkStationStageManager>());
                _fuelablesController.AddStage(stageManager);
                _stagesLookup[stageManager.Config].Add(stageManager);
            }
        }

        private void RemoveObjectStagesFromLookup(IWorkStationObjectManager p_stationManager)
        {
            foreach (var stageManager in p_stationManager.Stages)
            {
                if (_stagesLookup.ContainsKey(stageManager.Config))
                {
                    _fuelablesController.RemoveStage(stageManager);
                    _stagesLookup[stageManager.Config].Remove(stageManager);
                }
            }
        }

        /// <summary>
        /// Walks every station's stages rather than the lookup and returns a new list of those of
        /// type T in registration order; the list is empty if none match.
        /// </summary>
        public List<T> GetStages<T>() where T : IWorkStationStageManager
        {
            var stages = new List<T>();
            foreach (IWorkStationObjectManager objectManager in _objects)
            {
                foreach (IWorkStationStageManager stageManager in objectManager.Stages)
                {
                    if (stageManager is T typeStageManager)
                        stages.Add(typeStageManager);
                }
            }
            return stages;
        }

        /// <summary>
        /// Null means no stage with this config was ever registered; an empty list means all such
        /// stages were removed.
        /// </summary>
        public IReadOnlyList<IWorkStationStageManager> GetStages(WorkStationStageConfigSO p_stageConfig)
        {
            if (_stagesLookup.ContainsKey(p_stageConfig))
                return _stagesLookup[p_stageConfig];
            return null;
        }

        /// <summary>
        /// Uses straight-line distance from each stage's detectable transform, and strict less-than
        /// keeps the first of equally near stages. Example: two stages both 3 m away return the
        /// earlier one. Returns null for an unknown config or an empty list.
        /// </summary>
        public IWorkStationStageManager GetNearestStage(WorkStationStageConfigSO p_stageConfig, Vector3 p_position)
        {
            if (!_stagesLookup.ContainsKey(p_stageConfig))
                return null;
            IWorkStationStageManager nearestStage = null;
            float nearestDistance = float.PositiveInfinity;
            foreach (IWorkStationStageManager stageManager in _stagesLookup[p_stageConfig])
            {
                float distance = Vector3.Distance(stageManager.DetectableTransform.position, p_position);
                if (distance < nearestDistance)
                {
                    nearestStage = stageManager;
                    nearestDistance = distance;
                }
            }
            return nearestStage;
        }

        /// <summary>
        /// Listeners are notified even when the item was already locked.
        /// </summary>
        public void AddItemsToLocked(ItemSchemeSO p_item)
        {
            _lockedToCreateItems.Add(p_item);
            OnLockedItemsChange?.Invoke();
        }

        /// <summary>
        /// Listeners are notified even when the item was not locked.
        /// </summary>
        public void RemoveItemsFromLocked(ItemSchemeSO p_item)
        {
            _lockedToCreateItems.Remove(p_item);
            OnLockedItemsChange?.Invoke();
        }

        public bool IsItemLocked(ItemSchemeSO p_item)
        {
            return _lockedToCreateItems.Contains(p_item);
        }

        /// <summary>
        /// Linear scan comparing each locked scheme's ElementID with the given id.
        /// </summary>
        public bool IsItemLocked(UintID p_item)
        {
            foreach (var lockedItem in _lockedToCreateItems)
            {
                if (lockedItem.ElementID == p_item)
                    return true;
            }
            return false;
        }
    }
}
