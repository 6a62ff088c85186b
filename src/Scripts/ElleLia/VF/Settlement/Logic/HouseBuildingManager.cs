/*
 * Runs one house building in the settlement. It owns a SettlersController of AI settlers, grows
 * its capacity when a slot upgrade is built, and links an installed building plate back to itself.
 * When the house is deconstructed, its settlers are pulled out one at a time. Each goes to another
 * built, non-player house with free room, or is left without a house. Saving stores the settlers'
 * container GUIDs, and loading resolves them through the scene's GUID manager, replacing whatever
 * settlers the house held. Whether this is the player house is read from the settlement scene
 * manager, not stored here.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class HouseBuildingManager : BuildingObjectManager<HouseObjectConfigSO>, IHouseBuildingManager
    {
        #region FIELDS

        /// <summary>
        /// Scene-side references, including the optional player-house and expedition content
        /// objects that PlayerHouseAssignController switches on and off.
        /// </summary>
        readonly HouseBuildingData _data;

        readonly IConstructionSceneManager _constructionSceneManager;
        readonly ISettlementSceneManager _settlementSceneManager;
        readonly ISettlementAiSceneManager _settlementAiSceneManager;

        readonly SettlersController<ISettlerAiManager> _settlersController;

        /// <summary>
        /// Holds the first building plate found among built functional objects. It stays null until
        /// one is installed and is not replaced after that.
        /// </summary>
        IBuildingPlateObjectManager _plateManager;

        #endregion

        public string SaveRegisterID => "38526077-0797-4fc6-9857-438fc1d3facf";
        public bool CanSaveObject => true;

        public SettlersController<ISettlerAiManager> SettlersController => _settlersController;
        /// <summary>
        /// False when the settlement scene manager is missing; otherwise a reference comparison
        /// with the scene's current player house.
        /// </summary>
        public bool IsPlayerHouse => _settlementSceneManager?.PlayerHouse == this;
        public HouseBuildingData Data => _data;

        public HouseBuildingManager(IObjectContainer p_container, HouseObjectConfigSO p_config, HouseBuildingData p_data) : base(p_container, p_config)
        {
            _data = p_data;

            // Both content objects start hidden, so a new house behaves as an ordinary house until
            // it is made the player house.
            _data.PlayerHouseContent?.SetActive(false);
            _data.ExpeditionContent?.SetActive(false);

            _constructionSceneManager = Container.Scene.GetElement<IConstructionSceneManager>(true);
            _settlementSceneManager = Container.Scene.GetElement<ISettlementSceneManager>(true);
            _settlementAiSceneManager = Container.Scene.GetElement<ISettlementAiSceneManager>(true);

            // Capacity starts from the house config and grows here only through slot upgrades.
            _settlersController = new SettlersController<ISettlerAiManager>(Config);
        }

        #region LOGIC

        public override void InitializeElement()
        {
            base.InitializeElement();

            // Hooked after the base call. Each built HouseSlotUpgradeDefinitionSO on this
            // construction then reaches SlotUpgradeBuiltHandler.
            _construction.AddBuiltUpgradeListener<HouseSlotUpgradeDefinitionSO>(SlotUpgradeBuiltHandler);
        }

        /// <summary>
        /// Adds the upgrade's BonusSlots to capacity, so capacity 2 with BonusSlots 1 becomes 3.
        /// For a non-player house the AI scene manager is then asked to redistribute settlers into
        /// it; the player house is left as is.
        /// </summary>
        void SlotUpgradeBuiltHandler(HouseSlotUpgradeDefinitionSO p_definition)
        {
            _settlersController.IncreaseCapacity(p_definition.BonusSlots);
            if (!IsPlayerHouse)
            {
                _settlementAiSceneManager.RedistributeSettlersToHouse(this);
            }
        }

        protected override void FunctionalObjectBuilt(FunctionalObject p_fo, ObjectInstaller p_objInstaller)
        {
            IBuildingPlateObjectManager manager = p_objInstaller.ObjectContainer.GetElement<IBuildingPlateObjectManager>(false);

            // The null check binds only the first plate, so the delegates below are attached once
            // and later installers are ignored.
            if (_plateManager == null && manager != null)
            {
                _plateManager = manager;
                // The plate can be interacted with only while the construction is fully built.
                _plateManager.OnCanInteract += () => Construction.State == ConstructionState.Built;
                _plateManager.OnGetBuilding += () => this;
            }
        }

        public override void OnConstructionDeconstruct()
        {
            base.OnConstructionDeconstruct();

            // Fetched once before the loop; the house being removed is filtered out in the search
            // below.
            List<HouseBuildingManager> existingHouses = _constructionSceneManager.GetWithImplementer<HouseBuildingManager>();

            // Each pass removes the last settler, so the loop ends once the controller is empty.
            while (_settlersController.SettlerCount > 0)
            {
                ISettlerAiManager settler = _settlersController.Settlers[^1];

                _settlersController.RemoveSettler(settler);
                settler.House = null;

                // Settlers flagged IGNORE_HOUSING stay without a house. Others go to the first
                // built, non-full, non-player house other than this one, or stay homeless if none
                // qualifies.
                if (!settler.Flags.HasFlag(SettlerFlags.IGNORE_HOUSING))
                {
                    HouseBuildingManager available = existingHouses.FirstOrDefault(house => house != this && house.Construction.State == ConstructionState.Built && !house.SettlersController.IsSettlerLimitReached() && !house.IsPlayerHouse);

                    if (available != null)
                    {
                        settler.House = available;
                        available.SettlersController.AddSettler(settler);
                    }
                }
            }
        }

        #region SAVE / LOAD

        public void Save(ISaveRegisterController p_register)
        {
            // Only the settlers' container GUIDs are written, under key 0, in the controller's
            // order.
            p_register.SetValue(0u, _settlersController.Settlers.Select(settler => settler.Container.Guid).ToArray(), true);
        }

        public void Load(ILoadRegisterController p_register)
        {
            // Reads the same key 0 that Save writes.
            System.Guid[] settlers = p_register.GetValue<System.Guid[]>(0u, true);

            LoadSettlers(settlers);
        }

        private void LoadSettlers(System.Guid[] p_settlersGuids)
        {
            Core.Identification.Logic.IGuidSceneManager guidSceneManager = Container.Scene.GetElement<Core.Identification.Logic.IGuidSceneManager>(true);

            // Current settlers are detached first, so a load replaces the list instead of
            // appending to it.
            while (_settlersController.SettlerCount != 0)
            {
                ISettlerAiManager settler = _settlersController.Settlers[^1];
                settler.House = null;
                _settlersController.RemoveSettler(settler);
            }

            foreach (System.Guid guid in p_settlersGuids)
            {
                IObjectContainer cont = guidSceneManager.ResolveGuid(guid);
                ISettlerAiManager settler = cont?.GetElement<ISettlerAiManager>(false);
                // Covers both a GUID that resolves to nothing and a container without a settler
                // element. Such entries are logged and skipped.
                if (settler == null)
                {
                    Debug.LogError($"[{Container.GameObject.name}] LOADING: Tried to assigned object \"{cont?.GameObject.name ?? "NONE"}\" that is not settler!!");
                }
                else
                {
                    // IGNORE_HOUSING settlers are not housed on load, even if they were saved in
                    // the list.
                    if (!settler.Flags.HasFlag(SettlerFlags.IGNORE_HOUSING))
                    {
                        settler.House = this;
                        _settlersController.AddSettler(settler);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
