/*
 * Manages one storage building. Once construction reaches Built, it registers itself with the
 * scene's StorageSceneManager. As its functional objects are built, it gathers their warehouse
 * sites, binds the first building plate it finds and registers each chest with the scene manager.
 * Large-resource requests are spread over the gathered sites in the order they were built, and
 * each site's change event is forwarded through OnLargeResourcesChanged. Deconstruction
 * unregisters the building from the scene manager before the base handling runs.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    internal class StorageObjectManager : BuildingObjectManager<StorageObjectConfigSO>, IStorage
    {
        public event Action     OnLargeResourcesChanged;

        private readonly StorageSceneManager    _storageSceneManager;
        private readonly List<IWarehouseSite>   _warehouseSites;

        private IBuildingPlateObjectManager  _plateManager;

        public IReadOnlyList<IWarehouseSite>    WarehouseSites => _warehouseSites;


        public StorageObjectManager(IObjectContainer p_container, StorageObjectConfigSO p_config) : base(p_container, p_config)
        {
            _warehouseSites = new List<IWarehouseSite>();
            _storageSceneManager = Container.Scene.GetElement<StorageSceneManager>(true);
        }


        public override void InitializeElement()
        {
            base.InitializeElement();

            // A building that is already built registers at once; otherwise registration waits for
            // a construction state change that reaches Built.
            if (Construction.State >= ConstructionState.Built)
            {
                _storageSceneManager.AddStorageBuilding(this);
            }
            else
            {
                Construction.OnStateChanged += (IConstruction p_construction) =>
                {
                    // The handler is not removed, so it also runs on later state changes at or
                    // past Built.
                    if (Construction.State >= ConstructionState.Built)
                    {
                        _storageSceneManager.AddStorageBuilding(this);
                    }
                };
            }
        }

        /// <summary>
        /// Fills sites in order, each up to its free space, and returns true only once the whole
        /// amount is placed; a false result can leave part of it stored.
        /// </summary>
        public bool AddLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            foreach (IWarehouseSite warehouseSite in _warehouseSites)
            {
                int addAmount = Mathf.Min(warehouseSite.GetLargeResourceFreeSpace(p_largeResourceType), p_amount);

                if (warehouseSite.AddLargeResource(p_largeResourceType, addAmount))
                {
                    p_amount -= addAmount;
                }

                if (p_amount <= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Drains sites in order, each up to what it holds; with no sites or too little stock it
        /// returns false after removing what it could.
        /// </summary>
        public bool RemoveLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            foreach (IWarehouseSite warehouseSite in _warehouseSites)
            {
                int removeAmount = Mathf.Min(warehouseSite.GetLargeResourceAmount(p_largeResourceType), p_amount);

                if (warehouseSite.RemoveLargeResource(p_largeResourceType, removeAmount))
                {
                    p_amount -= removeAmount;
                }

                if (p_amount <= 0)
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            return GetLargeResourceAmount(p_largeResourceType) >= p_amount;
        }

        public int GetLargeResourceFreeSpace(LargeResourceTypeSO p_largeResourceType)
        {
            int amount = 0;

            foreach (IWarehouseSite warehouseSite in _warehouseSites)
            {
                amount += warehouseSite.GetLargeResourceFreeSpace(p_largeResourceType);
            }

            return amount;
        }

        /// <summary>
        /// Sums each site's GetLargeResourceSpace; with no sites, this and every other aggregate
        /// here is 0.
        /// </summary>
        public int GetLargeResourceSpace(LargeResourceTypeSO p_largeResourceType)
        {
            int amount = 0;

            foreach (IWarehouseSite warehouseSite in _warehouseSites)
            {
                amount += warehouseSite.GetLargeResourceSpace(p_largeResourceType);
            }

            return amount;
        }

        public int GetLargeResourceAmount(LargeResourceTypeSO p_largeResourceType)
        {
            int amount = 0;

            foreach (IWarehouseSite warehouseSite in _warehouseSites)
            {
                amount += warehouseSite.GetLargeResourceAmount(p_largeResourceType);
            }

            return amount;
        }

        public override void OnConstructionDeconstruct()
        {
            _storageSceneManager.RemoveStorageBuilding(this);
            base.OnConstructionDeconstruct();
        }

        protected override void FunctionalObjectBuilt(FunctionalObject p_fo, ObjectInstaller p_objInstaller)
        {
            // Functional objects without an installer contribute nothing.
            if (p_objInstaller == null)
            {
                return;
            }

            IWarehouseSite warehouseSite = p_objInstaller.ObjectContainer.GetElement<IWarehouseSite>();
            IBuildingPlateObjectManager plateManager = p_objInstaller.ObjectContainer.GetElement<IBuildingPlateObjectManager>();

            if (warehouseSite != null)
            {
                _warehouseSites.Add(warehouseSite);
                warehouseSite.OnLargeResourcesChanged += LargeResourcesChangedHandler;
            }

            // Only the first plate manager is bound and later ones are ignored. Interaction is
            // allowed only while the state is exactly Built, and the plate resolves its building
            // to this manager.
            if (_plateManager == null && plateManager != null)
            {
                _plateManager = plateManager;
                _plateManager.OnCanInteract += () =>
                {
                    return Construction.State == ConstructionState.Built;
                };
                _plateManager.OnGetBuilding += () =>
                {
                    return this;
                };
            }
        }

        protected override void ChestBuiltHandler(ObjectInstaller p_objInstaller)
        {
            ILootableObjectManager objManager = p_objInstaller.ObjectContainer.GetElement<ILootableObjectManager>();

            if (objManager == null)
            {
                return;
            }

            // Every chest in a storage building has CanSaveObject turned off before it is listed.
            objManager.Inventory.CanSaveObject = false;

            Chests.Add(objManager);

            // The first chest built becomes the primary Chest; later chests are only added to
            // Chests.
            if (Chest == null)
            {
                Chest = objManager;
            }

            _storageSceneManager.AddStorageChest(this, objManager);
        }

        public float GetStorageAdditionalMaxWeight()
        {
            return Config.AdditionWeightModifier;
        }

        private void LargeResourcesChangedHandler()
        {
            OnLargeResourcesChanged?.Invoke();
        }
    }
}
