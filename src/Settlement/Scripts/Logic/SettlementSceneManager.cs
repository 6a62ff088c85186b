/*
 * Tracks the settlement's name, the player's house and whether the expedition table is unlocked,
 * and persists them through the save system. InitializeElement must run first: it fetches the save
 * manager and sibling managers and registers the Save and Load callbacks. It also creates the
 * house assignment controller and finds and hides the outdoor expedition table. Expedition-table
 * visibility follows one rule across UnlockHouseExpeditionTable, SetPlayerHouse and Load. With a
 * player house, only the house's own expedition content is used. The outdoor table is shown only
 * when the table is unlocked and no house is assigned. Save and Load share the register keys 0, 1
 * and 2.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlementSceneManager : LogicManager<ISceneContainer>, ISettlementSceneManager
    {
        /// <summary>
        /// Fixed GUID of the outdoor expedition table object, resolved once during initialization.
        /// </summary>
        private const string OUTDOOR_EXPEDITION_TABLE_GUID = "a5d5b1d7-54c8-4c43-b709-5b2a29c93633";
        private ISaveSceneManager _saveSceneManager;
        private PlayerHouseAssignController _playerHouseAssignController;
        private GameObject _outdoorExpeditionTableGO;
        
        /// <summary>
        /// Persisted under key 2; decides whether a house's expedition content or the outdoor table
        /// should be active.
        /// </summary>
        private bool _isExpeditionInHouseUnlocked;
        internal PlayerHouseAssignController PlayerHouseController => _playerHouseAssignController;
        public SettlementSceneConfigSO Config { get; }
        public string SettlementName { get; set; }
        public IConstructionSceneManager Constructions { get; private set; }
        public ISettlersSceneManager Settlers { get; private set; }
        public IHouseBuildingManager PlayerHouse => _playerHouseAssignController.CurrentPlayerHouse;

        public SettlementSceneManager(ISceneContainer p_container, SettlementSceneConfigSO p_config) : base(p_container)
        {
            Config = p_config;
        }

        public void InitializeElement()
        {
            _saveSceneManager = Container.GetElement<ISaveSceneManager>();
            
            Constructions = Container.GetElement<IConstructionSceneManager>();
            Settlers = Container.GetElement<ISettlersSceneManager>();
            
            _saveSceneManager.SubscribeRegister(Config.SaveReference, Save, Load);
            _playerHouseAssignController = new PlayerHouseAssignController(Container);
            
            IObjectContainer expeditionTable = Container.GetElement<IGuidSceneManager>().ResolveGuid(OUTDOOR_EXPEDITION_TABLE_GUID);
            // On a missing table the error is logged and initialization stops here, leaving
            // _outdoorExpeditionTableGO null so every later ?.SetActive call is skipped.
            if (expeditionTable == null)
            {
                Debug.LogError($"There is no excpedition table with GUID \"{OUTDOOR_EXPEDITION_TABLE_GUID}\"!!");
                return;
            }
            // Hidden at start; it is shown again only by UnlockHouseExpeditionTable or Load when
            // no house is assigned.
            _outdoorExpeditionTableGO = expeditionTable.GameObject;
            _outdoorExpeditionTableGO?.SetActive(false);
        }

        public void DisposeElement()
        {
            _saveSceneManager.UnsubscribeRegister(Config.SaveReference, Save, Load);
        }

        public void SetPlayerHouse(IHouseBuildingManager p_newHouse)
        {
            // The outdoor table is hidden whenever a house is assigned, whatever the unlock flag;
            // the flag is handed to the controller instead.
            _playerHouseAssignController.AssignHouse(p_newHouse, _isExpeditionInHouseUnlocked);
            _outdoorExpeditionTableGO?.SetActive(false);
        }
        
        public void UnlockHouseExpeditionTable()
        {
            // The flag is set before branching so it is saved even when only the outdoor table is
            // shown.
            _isExpeditionInHouseUnlocked = true;
            // With a house, only its ExpeditionContent is activated and the outdoor table is left
            // untouched; without one, the outdoor table is shown.
            if (PlayerHouse != null)
            {
                (PlayerHouse as HouseBuildingManager)?.Data.ExpeditionContent.SetActive(true);
                return;
            }

            _outdoorExpeditionTableGO?.SetActive(true);
        }

        private void Save(ISaveRegisterController p_register)
        {
            // Key order must match Load; no house is written as Guid.Empty.
            p_register.SetValue(0u, SettlementName);
            p_register.SetValue(1u, PlayerHouse?.Container.Guid ?? Guid.Empty);
            p_register.SetValue(2u, _isExpeditionInHouseUnlocked);
        }

        private void Load(ILoadRegisterController p_register)
        {
            SettlementName = p_register.GetValue<string>(0u);
            Guid houseGuid = p_register.GetValue<Guid>(1u);
            _isExpeditionInHouseUnlocked = p_register.GetValue<bool>(2u);
            // Guid.Empty marks a save with no house, so resolution is skipped.
            if (houseGuid != Guid.Empty)
            {
                IObjectContainer houseContainer = _saveSceneManager.GuidSceneManager.ResolveGuid(houseGuid);
                IHouseBuildingManager houseManager = houseContainer?.GetElement<IHouseBuildingManager>();
                if (houseManager != null)
                {
                    _playerHouseAssignController.SetPlayerHouse(houseManager, _isExpeditionInHouseUnlocked);
                }
                else
                {
                    Debug.LogError($"Tried to assigned object \"{houseContainer?.GameObject.name ?? "NONE"}\" that is not house!!");
                }
            }

            // Example: unlocked is true but the saved GUID resolved to a non-house, so the error
            // is logged, PlayerHouse stays null and the outdoor table is shown.
            if (PlayerHouse == null && _isExpeditionInHouseUnlocked)
            {
                _outdoorExpeditionTableGO?.SetActive(true);
            }
        }
    }
}
