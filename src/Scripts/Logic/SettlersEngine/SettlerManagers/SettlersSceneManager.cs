/*
 * Tracks the settlement's living settlers, creates new ones from schemes, and persists the
 * settlers spawned at runtime. The constructor hooks the project save manager's settler-count
 * query. InitializeElement must then run to subscribe to the settlement AI add and remove events,
 * build the appearing and leaving controllers, and register save and load callbacks. Settlers
 * enter _aliveSettlers only through the settlement AI add event, not through CreateSettler itself.
 * Settlers created with saving requested have their object save blocked and are recorded with
 * their scheme, so Load can rebuild each one from its scheme before restoring its object state.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.Helpers;
using ElleLia.Utility;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Analytics;
using Random = UnityEngine.Random;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlersSceneManager : LogicManager<ISceneContainer>, ISettlersSceneManager
    {
        public event Action OnAliveSettlersListUpdate;
        /// <summary>
        /// Handlers each vote on whether a settler is a warrior; IsSettlerWarrior combines their
        /// answers.
        /// </summary>
        public event BoolDelegate<ISettlerAiManager> OnIsSettlerWarrior;
        public event Action<ISettlerAiManager> OnSettlerChangedWorkplace;

        public SettlersSceneConfigSO Config { get; }
        public SettlerSchemesDatabaseSO SettlersDatabase { get; }

        public SettlersAppearingController AppearingController => _appearingController;
        public SettlersLeavingController LeavingController => _leavingController;
        public IReadOnlyList<ISettlerAiManager> AliveSettlers => _aliveSettlers;

        private readonly List<ISettlerAiManager> _aliveSettlers = new List<ISettlerAiManager>();
        /// <summary>
        /// Maps each runtime-created settler's container to its scheme; Save stores the scheme ID
        /// so Load can rebuild the body. An entry is dropped when its settler is removed.
        /// </summary>
        private readonly Dictionary<IObjectContainer, SettlerSchemeSO> _settlersToSave = new Dictionary<IObjectContainer, SettlerSchemeSO>();
        private readonly ISaveProjectManager _saveProjectManager;

        private ISaveSceneManager _saveSceneManager;
        private ISettlementAiSceneManager _settlementAiSceneManager;
        private SettlersAppearingController _appearingController;
        private SettlersLeavingController _leavingController;

        public SettlersSceneManager(ISceneContainer p_container, SettlersSceneConfigSO p_config) : base(p_container)
        {
            Config = p_config;
            SettlersDatabase = Container.Project.Databases.GetElement<SettlerSchemesDatabaseSO>();
            _saveProjectManager = Container.Project.GetElement<ISaveProjectManager>();
            // This is subscribed in the constructor, unlike the other handlers, and it is removed
            // again in DisposeElement.
            _saveProjectManager.OnGetGameSettlersAmount += GetSettlersAmount;
        }

        public void InitializeElement()
        {
            _settlementAiSceneManager = Container.GetElement<ISettlementAiSceneManager>();
            _settlementAiSceneManager.OnAddSettler += SettlerAddedHandler;
            _settlementAiSceneManager.OnRemoveSettler += SettlerRemovedHandler;
            
            _appearingController = new SettlersAppearingController(Config, Container);
            _appearingController.OnAppeared += SettlerAppearedHandler;
            // The leaving controller resolves its happiness, AI, notification and date-time
            // managers from Container and subscribes to happiness updates in its own constructor.
            _leavingController = new SettlersLeavingController(Config, Container);

            _saveSceneManager = Container.GetElement<ISaveSceneManager>();
            // Save and Load both use _appearingController, so this registration has to follow the
            // controller's creation.
            _saveSceneManager.SubscribeRegister(Config.SaveRef, Save, Load);
        }

        public void DisposeElement()
        {
            _saveProjectManager.OnGetGameSettlersAmount -= GetSettlersAmount;
            _settlementAiSceneManager.OnAddSettler -= SettlerAddedHandler;
            _settlementAiSceneManager.OnRemoveSettler -= SettlerRemovedHandler;
            _appearingController.Dispose();
        }

        #region ------------ PUBLIC ------------ //

        /// <summary>
        /// A linear scan by world distance; because the comparison is &lt;=, ties go to the later
        /// settler in the list. Returns null when no settler is alive.
        /// </summary>
        public ISettlerAiManager GetNearestSettler(Vector3 p_position)
        {
            if (AliveSettlers.Count <= 0)
            {
                return null;
            }

            ISettlerAiManager nearestSettler = null;
            float nearestDistance = float.MaxValue;

            foreach (ISettlerAiManager settler in AliveSettlers)
            {
                float distance = Vector3.Distance(settler.Container.GameObject.transform.position, p_position);
                if (distance <= nearestDistance)
                {
                    nearestDistance = distance;
                    nearestSettler = settler;
                }
            }

            return nearestSettler;
        }

        /// <summary>
        /// Works the same way but skips settlers the filter rejects; returns null if none pass,
        /// because nearestSettler starts as null.
        /// </summary>
        public ISettlerAiManager GetNearestSettler(Vector3 p_position, Func<ISettlerAiManager, bool> p_filterFunc)
        {
            if (AliveSettlers.Count <= 0)
            {
                return null;
            }

            ISettlerAiManager nearestSettler = null;
            float nearestDistance = float.MaxValue;

            foreach (ISettlerAiManager settler in AliveSettlers)
            {
                if (!p_filterFunc(settler))
                {
                    continue;
                }

                float distance = Vector3.Distance(settler.Container.GameObject.transform.position, p_position);
                if (distance <= nearestDistance)
                {
                    nearestDistance = distance;
                    nearestSettler = settler;
                }
            }

            return nearestSettler;
        }

        public bool IsSettlerWarrior(ISettlerAiManager p_settler)
        {
            // Every handler is asked and the answers are ORed, so one true makes the settler a
            // warrior; with no handlers the result is false.
            return OnIsSettlerWarrior != null && OnIsSettlerWarrior.InvokeAllMembers(p_settler, BoolDelegateOperation.Or);
        }

        #endregion

        #region ------------ CREATE SETTLER ------------ //

        /// <summary>
        /// Null schemes and Unknown gender throw. Otherwise the body is built and then reset: needs
        /// full at 1.0, Healthy, and happiness 50, the middle of the 0–100 range used by
        /// SettlerAiInstaller.
        /// </summary>
        public ISettlerAiManager CreateSettler(SettlerSchemeSO p_settlerScheme, bool p_equipRandomClothSet, Vector3 p_position, bool p_saveIt)
        {
            if (p_settlerScheme == null)
            {
                throw new Exception("Settler unknown scheme!");
            }

            if (p_settlerScheme.Gender == Gender.Unknown)
            {
                throw new Exception("Settler unknown gender!");
            }

            SettlerAiManager newBody = CreateSettlerBody(p_settlerScheme, p_equipRandomClothSet, p_position);
            newBody.SetNeeds(1.0f, 1.0f, 1.0f, 1.0f);
            newBody.SetSickness(SicknessState.Healthy);
            newBody.SetHappiness(50);

            // Settlers without a save manager, or created with p_saveIt false, are not tracked for
            // saving.
            ISaveObjectManager newBodySaveManager = newBody.Container.GetElement<ISaveObjectManager>(false);
            if (newBodySaveManager != null && p_saveIt)
            {
                // The object's own save is blocked; instead Save writes this settler through a
                // runtime register together with its scheme ID.
                newBodySaveManager.SetBlockSave(true);
                _settlersToSave.Add(newBody.Container, p_settlerScheme);
            }

            return newBody;
        }

        private SettlerAiManager CreateSettlerBody(SettlerSchemeSO p_settlerScheme, bool p_equipRandomClothSet, Vector3 p_position)
        {
            SettlerBaseInfo info = new SettlerBaseInfo
            {
                Gender = p_settlerScheme.Gender,
                Name = p_settlerScheme.GetName(Config)
            };

            // The builder produces the body from the scheme at p_position, and the manager is then
            // taken from the new object's container rather than created here.
            SettlerBuilder builder = new SettlerBuilder(Container);
            SettlerBody bodyData = builder.Build(p_settlerScheme, p_position);
            SettlerAiManager settlerManager = FetchSettlerManager(bodyData.BodyGO);
            settlerManager.SetBaseInfo(info);
            settlerManager.SetBody(bodyData);

            if (p_equipRandomClothSet)
            {
                ClothSetSchemeSO randomClothSet = bodyData.BodyBlueprint.GetRandomClothSet();
                settlerManager.EquipCloths(randomClothSet);
            }

            return settlerManager;
        }

        private SettlerAiManager FetchSettlerManager(GameObject p_settlerGO)
        {
            // This expects the body object to carry an ObjectInstaller whose container holds a
            // SettlerAiManager.
            ObjectInstaller installer = p_settlerGO.GetComponent<ObjectInstaller>();
            IObjectContainer container = installer.ObjectContainer;
            return container.GetElement<SettlerAiManager>();
        }

        #endregion

        #region ------------ HANDLERS ------------ //

        private void SettlerAddedHandler(ISettlerAiManager p_settlerManager)
        {
            // Runs on the settlement AI add event. The subscription below forwards each workplace
            // change of this settler as OnSettlerChangedWorkplace.
            _aliveSettlers.Add(p_settlerManager);
            UpdateSettlersLists();

            WorkplaceAiManager workplaceManager = p_settlerManager.Container.GetElement<WorkplaceAiManager>(false);
            if (workplaceManager != null)
            {
                workplaceManager.OnWorkplaceChanged += _ => OnSettlerChangedWorkplace?.Invoke(p_settlerManager);
            }
        }

        private void SettlerRemovedHandler(ISettlerAiManager p_settlerManager)
        {
            _aliveSettlers.Remove(p_settlerManager);
            // A removed settler is no longer written by Save.
            if (_settlersToSave.ContainsKey(p_settlerManager.Container))
            {
                _settlersToSave.Remove(p_settlerManager.Container);
            }

            UpdateSettlersLists();
        }
        
        private void SettlerAppearedHandler()
        {
            SettlerSchemeSO scheme = Config.GetScheme();
            // Appeared settlers get random clothes and are saved. They are created at the origin
            // and then moved with NavMeshAgent.Warp, which relocates the agent itself.
            ISettlerAiManager settler = CreateSettler(scheme, true, Vector3.zero, true);
            NavMeshAgent agent = settler.Container.GameObject.GetComponent<NavMeshAgent>();
            agent.Warp(GetAppearPosition());
        }

        private Vector3 GetAppearPosition(float p_distance = 10.0f)
        {
            // Adds a random unit-circle offset, converted by ToXZ and scaled by p_distance (10 by
            // default), to the waypoint's cached world position.
            Vector3 appearPosition = Config.SettlerAppearWaypoint.CacheWorldPosition + Random.insideUnitCircle.ToXZ() * p_distance;
            // The point snaps to a NavMesh position within 1 unit if one exists; otherwise the
            // unsnapped point is returned.
            if (NavMesh.SamplePosition(appearPosition, out NavMeshHit hit, 1.0f, NavMesh.AllAreas))
            {
                appearPosition = hit.position;
            }

            return appearPosition;
        }

        private void UpdateSettlersLists() => OnAliveSettlersListUpdate?.Invoke();

        /// <summary>
        /// Answers the save project manager's settler-count query.
        /// </summary>
        private int GetSettlersAmount() => _aliveSettlers.Count;


        #endregion

        #region ------------ SAVE ------------ //

        private void Save(ISaveRegisterController p_register)
        {
            // Guid.Empty means "no timer"; Load subscribes the timer callback only for a non-empty
            // ID.
            Guid appearTimerIDGuid = Guid.Empty;
            if (_appearingController.AppearTimer != null)
            {
                appearTimerIDGuid = p_register.CreateRuntimeRegister("27171bff-af47-49ff-885b-88cdc5bfcd2e");
                p_register.SubscribeRuntimeRegisterSaveCallback(appearTimerIDGuid, _appearingController.AppearTimer.Save);
            }

            // Maps each settler's runtime register ID to its scheme ID. Load reverses this,
            // rebuilding the settler from the scheme and then passing that register to its
            // LoadObject.
            Dictionary<Guid, UintID> savedSettlersIDGuid = new Dictionary<Guid, UintID>(_settlersToSave.Count);
            foreach (KeyValuePair<IObjectContainer, SettlerSchemeSO> settlerData in _settlersToSave)
            {
                ISaveObjectManager settlerSaveManager = settlerData.Key.GetElement<ISaveObjectManager>();
                Guid settlerIDGuid = p_register.CreateRuntimeRegister("d1fd362d-c2f2-4d09-a873-d55c55b34f03");
                p_register.SubscribeRuntimeRegisterSaveCallback(settlerIDGuid, settlerSaveManager.SaveObject);
                savedSettlersIDGuid[settlerIDGuid] = settlerData.Value.ElementID;
            }

            // Keys 0, 1 and 2 must match those read in Load: the enabled flag, the timer register
            // ID and the settler map.
            p_register.SetValue(0u, _appearingController.Enabled, true);
            p_register.SetValue(1u, appearTimerIDGuid, true);
            p_register.SetValue(2u, savedSettlersIDGuid, true);
        }

        private void Load(ILoadRegisterController p_register)
        {
            _appearingController.Enabled = p_register.GetValue<bool>(0u, true);
            Guid appearTimerGuid = p_register.GetValue<Guid>(1u, true);
            Dictionary<Guid, UintID> savedSettlers = p_register.GetValue<Dictionary<Guid, UintID>>(2u, true);

            if (appearTimerGuid != Guid.Empty)
            {
                p_register.SubscribeRuntimeRegisterLoadCallback(appearTimerGuid, _appearingController.LoadTimer);
            }

            // Schemes come from the first settler-scheme database found; an empty result would
            // throw on index 0.
            SettlerSchemesDatabaseSO database = Container.Project.Databases.GetDatabasesOfType<SettlerSchemesDatabaseSO>(true)[0];
            foreach (KeyValuePair<Guid, UintID> settlerData in savedSettlers)
            {
                // A missing scheme logs an error and skips that settler, so its saved register is
                // never read.
                SettlerSchemeSO settlerScheme = database.GetElementByID(settlerData.Value, false);
                if (settlerScheme == null)
                {
                    Debug.LogError($"Failed to load settler! Settler scheme from id \"{settlerData.Value.ToHex()}\" does not exist!");   
                    continue;
                }
                // Creating with p_saveIt true records the settler in _settlersToSave again, so the
                // next Save writes it too.
                ISettlerAiManager settlerManager = CreateSettler(settlerScheme, true, GetAppearPosition(), true);
                ISaveObjectManager settlerSaveManager = settlerManager.Container.GetElement<ISaveObjectManager>();
                // Both checks log and continue, so one bad entry does not stop the other settlers
                // from loading.
                if (settlerSaveManager == null)
                {
                    Debug.LogError($"Failed to load settler! Settler created from scheme \"{settlerScheme.ElementName}\" does not contain save manager!!!");
                    continue;
                }
                
                // LoadObject runs as the callback of the settler's register, once the body exists.
                p_register.SubscribeRuntimeRegisterLoadCallback(settlerData.Key, settlerSaveManager.LoadObject);
            }
        }

        #endregion
    }
}
