/*
 * Tracks the settlement's AI settlers and assigns them to houses. AddSettler records a settler,
 * places it in the first built, non-full, non-player house and raises events. RemoveSettler undoes
 * the house and workplace links. After InitializeElement resolves its managers, construction
 * events drive rehousing: a removed house sends its residents back through house assignment, and a
 * construction that becomes Built pulls homeless settlers into it.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Terrain.Logic;
using UnityEngine;
using UnityEngine.AI;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlementAiSceneManager : LogicManager<ISceneContainer>, ISettlementAiSceneManager
    {
        /// <summary>
        /// Bitmask of the two named navmesh areas. Because &lt;&lt; binds tighter than |, this is
        /// (1 &lt;&lt; walkable) | (1 &lt;&lt; jump); for example, areas 0 and 2 give 0b101.
        /// </summary>
        public static readonly int NavMeshMask =
            1 << NavMesh.GetAreaFromName("Walkable") |
            1 << NavMesh.GetAreaFromName("Jump");

        public static readonly int TerrainMask = 1 << LayerMask.NameToLayer("Terrain");
        public SettlementConversationAiController ConversationController => _conversationController;
        public SettlementIdleAiController IdleController => _idleController;
        public IReadOnlyList<ISettlerAiManager> Objects => _objects;

        public event Action<ISettlerAiManager> OnAddSettler;
        public event Action<ISettlerAiManager> OnRemoveSettler;
        public event Action<ISettlerAiManager> OnAddSettlerToHome;
        public event Action<ISettlerAiManager> OnRemoveSettlerFromHome;
        
        private readonly SettlementAiSceneConfigSO _config;
        private readonly List<ISettlerAiManager> _objects = new();
        private readonly SettlementConversationAiController _conversationController;
        private readonly SettlementIdleAiController _idleController;
        private ITerrainSceneManager _terrainSceneManager;
        private ISettlementSceneManager _settlementManager;
        
        public SettlementAiSceneManager(ISceneContainer p_container, SettlementAiSceneConfigSO p_config) :
            base(p_container)
        {
            _config = p_config;
            _conversationController = new SettlementConversationAiController(_config.ConversationWaypoints);
            _idleController = new SettlementIdleAiController(_config.IdleWaypoints);
        }

        /// <summary>
        /// Resolves collaborators from the scene container and subscribes to construction events.
        /// DisposeElement uses the same stored _settlementManager to unsubscribe, so it has to
        /// follow this call.
        /// </summary>
        public void InitializeElement()
        {
            _terrainSceneManager = Container.GetElement<ITerrainSceneManager>(true);
            _settlementManager = Container.GetElement<ISettlementSceneManager>(true);
            AssignEvents();
        }

        public void DisposeElement()
        {
            UnassignEvents();
        }

        private void AssignEvents()
        {
            _settlementManager.Constructions.OnConstructionAdded += ConstructionAddedHandler;
            _settlementManager.Constructions.OnConstructionRemoved += ConstructionRemovedHandler;
        }

        private void UnassignEvents()
        {
            _settlementManager.Constructions.OnConstructionAdded -= ConstructionAddedHandler;
            _settlementManager.Constructions.OnConstructionRemoved -= ConstructionRemovedHandler;
        }
        
        /// <summary>
        /// Duplicate adds are ignored. The settler is listed and housed before OnAddSettler fires,
        /// so listeners see House already set whenever a house was free.
        /// </summary>
        public void AddSettler(ISettlerAiManager p_settlerManager)
        {
            if (!_objects.Contains(p_settlerManager))
            {
                _objects.Add(p_settlerManager);
                AddSettlerToHouse(p_settlerManager);
                OnAddSettler?.Invoke(p_settlerManager);
            }
        }
        
        /// <summary>
        /// Does nothing for settlers not in the list. Otherwise it clears the house link, detaches
        /// the settler from any workplace, and then raises OnRemoveSettler.
        /// </summary>
        public void RemoveSettler(ISettlerAiManager p_settlerManager)
        {
            if (_objects.Remove(p_settlerManager))
            {
                RemoveSettlerFromHouse(p_settlerManager);
                RemoveSettlerFromWorkplace(p_settlerManager);
                OnRemoveSettler?.Invoke(p_settlerManager);
            }
        }

        public void TickElement()
        {
        }

        /// <summary>
        /// House is left unchanged when the settler ignores housing, when no house constructions
        /// come back, or when every house is unbuilt, full or the player's. Homeless settlers
        /// without the ignore flag can later be taken by RedistributeSettlersToHouse.
        /// </summary>
        private void AddSettlerToHouse(ISettlerAiManager p_aiObject)
        {
            if (p_aiObject.Flags.HasFlag(SettlerFlags.IGNORE_HOUSING))
            {
                return;
            }
            
            IConstructionSceneManager constructionManager = _settlementManager.Constructions;
            ConstructionTypeSO houseConstructionType = GetHouseConstructionType();
            IConstruction[] constructions = constructionManager.GetAll(houseConstructionType);

            if (constructions == null)
            {
                return;
            }
            
            IHouseBuildingManager house = GetAvailableHouse(p_aiObject, constructions);

            if (house == null)
            {
                return;
            }
            
            // RemoveSettlerFromHouse finds the house through the settler's House property, so the
            // house list and the property are set together.
            house.SettlersController.AddSettler(p_aiObject);
            p_aiObject.House = house;
            OnAddSettlerToHome?.Invoke(p_aiObject);
        }
        
        /// <summary>
        /// Settlers without a house are skipped, so a second call has no further effect and
        /// OnRemoveSettlerFromHome fires only once.
        /// </summary>
        private void RemoveSettlerFromHouse(ISettlerAiManager p_aiObject)
        {
            if (p_aiObject.House == null)
            {
                return;
            }
            
            p_aiObject.House.SettlersController.RemoveSettler(p_aiObject);
            p_aiObject.House = null;
            OnRemoveSettlerFromHome?.Invoke(p_aiObject);
        }

        /// <summary>
        /// Gets the house construction type from the project database by a fixed ID. Every house
        /// lookup in this class uses this one type.
        /// </summary>
        private ConstructionTypeSO GetHouseConstructionType()
        {
            var database = Container.Project.Databases.GetElement<ConstructionTypesDatabaseSO>(true);
            return database.GetElementByID(1310726u, true);
        }

        /// <summary>
        /// Returns the first qualifying house in array order, so earlier constructions fill before
        /// later ones. Returns null when no house qualifies.
        /// </summary>
        private IHouseBuildingManager GetAvailableHouse(ISettlerAiManager p_settler, IConstruction[] p_constructions)
        {
            foreach (IConstruction construction in p_constructions)
            {
                if (construction.Implementer is not IHouseBuildingManager house || construction.State != ConstructionState.Built ||
                    house.SettlersController.IsSettlerLimitReached() || house.IsPlayerHouse)
                {
                    continue;
                }

                return house;
            }

            return null;
        }

        /// <summary>
        /// Every new construction is watched for state changes. The handler unsubscribes itself
        /// once the construction reaches Built.
        /// </summary>
        private void ConstructionAddedHandler(IConstruction p_construction)
        {
            p_construction.OnStateChanged += ConstructionStateChangedHandler;
        }
        
        /// <summary>
        /// Only houses matter here. The resident list is copied before RemoveSettlers empties it.
        /// Each resident then has its House cleared and is offered the first available house again,
        /// and it may stay homeless.
        /// </summary>
        private void ConstructionRemovedHandler(IConstruction p_construction)
        {
            if (p_construction.Implementer is not IHouseBuildingManager house)
            {
                return;
            }

            List<ISettlerAiManager> settlers = new List<ISettlerAiManager>(house.SettlersController.Settlers);
            house.SettlersController.RemoveSettlers();

            foreach (ISettlerAiManager settler in settlers)
            {
                RemoveSettlerFromHouse(settler);
                AddSettlerToHouse(settler);
            }
        }
        
        /// <summary>
        /// Non-Built states are ignored and the subscription stays in place. Once Built, it
        /// unsubscribes so later state changes don't redistribute again, then fills the house
        /// unless it is the player's.
        /// </summary>
        private void ConstructionStateChangedHandler(IConstruction p_construction)
        {
            if (p_construction.State != ConstructionState.Built)
            {
                return;
            }
            
            p_construction.OnStateChanged -= ConstructionStateChangedHandler;
            
            if (p_construction.Implementer is not IHouseBuildingManager house || house.IsPlayerHouse)
            {
                return;
            }

            RedistributeSettlersToHouse(house);
        }

        /// <summary>
        /// Moves homeless settlers in one at a time until the house reports full or no alive
        /// settler without the ignore flag lacks a house. Example: a house with room for 3 and 2
        /// homeless settlers takes both, and the loop stops when AnyHomelessSettler turns false.
        /// </summary>
        public void RedistributeSettlersToHouse(IHouseBuildingManager p_house)
        {
            while (!p_house.SettlersController.IsSettlerLimitReached() && AnyHomelessSettler())
            {
                ISettlerAiManager settler = GetHomelessSettler();

                if (settler != null)
                {
                    p_house.SettlersController.AddSettler(settler);
                    settler.House = p_house;
                }
            }
        }

        /// <summary>
        /// Scans the settlement's alive settlers, not this manager's list. It returns the first one
        /// without a house that doesn't ignore housing. AnyHomelessSettler uses the same test, so
        /// while that check passes this returns a settler.
        /// </summary>
        private ISettlerAiManager GetHomelessSettler()
        {
            foreach (ISettlerAiManager settler in _settlementManager.Settlers.AliveSettlers)
            {
                if (settler.Flags.HasFlag(SettlerFlags.IGNORE_HOUSING))
                {
                    continue;
                }
                
                if (settler.House == null)
                {
                    return settler;
                }
            }

            return null;
        }

        private bool AnyHomelessSettler()
        {
            foreach (ISettlerAiManager settler in _settlementManager.Settlers.AliveSettlers)
            {
                if (settler.Flags.HasFlag(SettlerFlags.IGNORE_HOUSING))
                {
                    continue;
                }
                
                if (settler.House == null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the settler's workplace AI manager from the settler's own container. It removes
        /// that manager, not the settler, from the workplace's settler list, and does nothing when
        /// no workplace is set.
        /// </summary>
        private void RemoveSettlerFromWorkplace(ISettlerAiManager p_settler)
        {
            WorkplaceAiManager manager = p_settler.Container.GetElement<WorkplaceAiManager>(true);

            if (manager.Workplace == null)
            {
                return;
            }
            
            manager.Workplace.SettlersController.RemoveSettler(manager);
        }
    }
}
