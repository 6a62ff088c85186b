/*
 * Coordinates a work station's stages. On initialization it finds each stage's manager through the
 * installer on that stage's game object, subscribes to its start events, and then initializes
 * every stage with this manager. A stage start request passes CanProcess and then the
 * OnStageChanging listeners, either of which can refuse it; a started stage is reported through
 * OnStageChanged. Enabling and disabling add and remove the station in the scene's work station
 * manager, and Tick forwards to every stage.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationObjectManager : LogicManager<IObjectContainer>, IWorkStationObjectManager
    {
        private readonly Data.WorkStationConfigSO _config;
        private readonly Data.WorkStationData _data;

        private IWorkStationStageManager[] _stagesManagers;

        public Data.WorkStationConfigSO Config => _config;
        public Data.WorkStationData Data => _data;
        public IWorkStationStageManager[] Stages => _stagesManagers;

        public event BoolDelegate<IWorkStationStageManager> OnStageChanging;
        public event BoolDelegate<IWorkStationStageManager> OnStageChanged;

        public WorkStationObjectManager(IObjectContainer p_container, Data.WorkStationConfigSO p_config, Data.WorkStationData p_data) : base(p_container)
        {
            _config = p_config;
            _data = p_data;
        }

        public void InitializeElement()
        {
            FetchStagesManagers();

            OnInitialized();
        }

        public void DisposeElement()
        {
            // Drops all listeners before the dispose hook runs.
            OnStageChanging = null;
            OnStageChanged = null;
            
            OnDisposed();
        }
        
        public void EnableElement()
        {
            Container.Scene.GetElement<IWorkStationsSceneManager>().AddObject(this);
        }

        public void DisableElement()
        {
            Container.Scene.GetElement<IWorkStationsSceneManager>().RemoveObject(this);
        }
        
        private void FetchStagesManagers()
        {
            // One entry per stage in the data, kept in the same order.
            _stagesManagers = new IWorkStationStageManager[_data.Stages.Length];

            for (int i = 0; i < _stagesManagers.Length; i++)
            {
                _stagesManagers[i] = GetStageManager(_data.Stages[i].GameObject);
                _stagesManagers[i].OnStarting += StartingStageHandler;
                _stagesManagers[i].OnStarted += StartedStageHandler;
            }

            // Initialization runs in a second pass, so every stage manager is fetched and
            // subscribed before any Init runs.
            for (int i = 0; i < _stagesManagers.Length; i++)
            {
                _stagesManagers[i].Init(this);
            }
        }

        private IWorkStationStageManager GetStageManager(GameObject p_gameObject)
        {
            // Yields null when the stage object has no ObjectInstaller.
            if (p_gameObject.TryGetComponent(out ObjectInstaller l_installer) == false)
                return null;

            return l_installer.ObjectContainer.GetElement<IWorkStationStageManager>();
        }

        /// <summary>
        /// Returns the first stage of the requested type in stage order, or null if none matches.
        /// </summary>
        public TStageManager GetStage<TStageManager>() where TStageManager : class, IWorkStationStageManager
        {
            foreach (IWorkStationStageManager stageManager in _stagesManagers)
            {
                if (stageManager is TStageManager s)
                    return s;
            }

            return null;
        }
        
        public void Tick()
        {
            foreach (IWorkStationStageManager stageManager in _stagesManagers)
                stageManager.Tick();
        }
        
        private bool StartingStageHandler(WorkStationStartingParameters p_parameters)
        {
            if (CanProcess() == false)
                return false;
            
            // With no listeners the start is allowed; otherwise a false result from invoking the
            // members refuses it.
            if (OnStageChanging != null && OnStageChanging.InvokeAllMembers(p_parameters.Stage) == false)
                return false;
            
            return true;
        }
        
        private bool StartedStageHandler(IWorkStationStageManager p_stageManager)
        {
            if (OnStageChanged != null && OnStageChanged.InvokeAllMembers(p_stageManager) == false)
                return false;
            
            return true;
        }
        
        /// <summary>
        /// Hooks for derived managers; by default CanProcess allows every stage start.
        /// </summary>
        protected virtual void OnInitialized() { }
        protected virtual void OnDisposed() { }
        protected virtual bool CanProcess() => true;
    }
}
