/*
 * Abstract base for building logic managers, typed by a building config. The constructor stores
 * the config and fetches the scene's construction and storage managers. InitializeElement must run
 * next: it fetches the object's construction and subscribes to its state changes and to functional
 * objects being instantiated on its site. Each instantiated functional object is scanned for
 * object installers, and each installer goes to ChestBuiltHandler and then to the overridable
 * FunctionalObjectBuilt hook. On deconstruction a non-empty chest inventory is moved to storage.
 * Deconstruction is reported unavailable while any large-resource storage on the site holds
 * something.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.LargeResources.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public abstract partial class BuildingObjectManager<TConfig> : LogicManager<IObjectContainer>, IBuildingObjectManager<TConfig>, IConstructionImplementer, IBuildingChestable where TConfig : BuildingConfigSO
    {
        private readonly IConstructionSceneManager _constructionSceneManager;
        protected readonly IStorageSceneManager _storageSceneManager;
        /// <summary>
        /// Exposed as-is through Chests, without a copy, so callers share this very list.
        /// </summary>
        private readonly List<ILootableObjectManager> _chests = new List<ILootableObjectManager>();
        private ILootableObjectManager _chest;
        protected IConstruction _construction;

        public TConfig Config { get; }
        public List<ILootableObjectManager> Chests => _chests;
        public ILootableObjectManager Chest
        {
            get => _chest;
            // Every assignment raises OnChestInstantiated with this building and the new value,
            // including a null value or the same chest again.
            protected set
            {
                _chest = value;
                OnChestInstantiated?.Invoke(this, value);
            }
        }
        public IConstruction Construction => _construction;

        public event Action<IBuildingChestable, ILootableObjectManager> OnChestInstantiated;

        protected BuildingObjectManager(IObjectContainer p_container, TConfig p_config) : base(p_container)
        {
            Config = p_config;

            // Setup references
            _constructionSceneManager = base.Container.Scene.GetElement<IConstructionSceneManager>(true);

            //Setup managers
            _storageSceneManager = base.Container.Scene.GetElement<IStorageSceneManager>(true);
        }

        public virtual void InitializeElement()
        {
            // Fetched here rather than in the constructor. GetLargeResourcesInStorages, and so
            // GetDeconstructAvailability, reads _construction, so InitializeElement must have run
            // first.
            _construction = Container.GetElement<IConstruction>(true);
            _construction.OnStateChanged += StateChangedHandler;
            _construction.Site.OnFunctionalElementInstantiated += FunctionalObjectInstantiatedHandler;
        }

        public virtual void DisposeElement()
        {
            // Drops every subscriber to OnChestInstantiated at once.
            OnChestInstantiated = null;
        }

        protected virtual void StateChangedHandler(IConstruction p_construction)
        {
        }

        private void FunctionalObjectInstantiatedHandler(FunctionalObject p_fo)
        {
            var objectInstallers = p_fo.References.Object.GetComponentsInChildren<ObjectInstaller>();
            foreach (ObjectInstaller objInstaller in objectInstallers)
            {
                // Runs per installer before the FunctionalObjectBuilt hook, so overrides of the
                // hook see whatever ChestBuiltHandler did for that same installer.
                ChestBuiltHandler(objInstaller);
                FunctionalObjectBuilt(p_fo, objInstaller);
            }
        }

        protected virtual void FunctionalObjectBuilt(FunctionalObject p_fo, ObjectInstaller p_objInstaller)
        {

        }

        public virtual void OnConstructionDeconstruct()
        {
            // Nothing moves when there is no chest or its inventory is empty. Otherwise the whole
            // chest inventory is handed to the storage scene manager, which can fall back to a
            // pouch.
            if (Chest != null && !Chest.Inventory.IsEmpty)
                _storageSceneManager.MoveInventoryToStorageWithPouchFallback(Chest.Inventory);
        }

        public virtual IDeconstructAvailabilityResult GetDeconstructAvailability()
        {
            var lrsInStorages = GetLargeResourcesInStorages();

            // Example: two storages, one holding a type and one empty, yield a one-item list, so
            // the result is unavailable and names that single type.
            if (lrsInStorages.Count > 0)
            {
                return new UnavailableDeconstructionWithLargeResources()
                {
                    LargeResources = lrsInStorages.Select(x => x.Name).ToArray()
                };
            }

            return new AvailableDeconstruction();
        }

        /// <summary>
        /// Walks every interactable of every functional object on the site and skips interactables
        /// without a large-resource storage manager as well as empty storages. A type is added once
        /// per non-empty storage, so the same name can appear more than once.
        /// </summary>
        private List<LargeResourceTypeSO> GetLargeResourcesInStorages()
        {
            var lrsInChests = new List<LargeResourceTypeSO>();

            foreach(var functionalObj in _construction.Site.FunctionalObjects)
            {
                foreach(var interactable in functionalObj.Interactables)
                {
                    var lrStorage = interactable.Container.GetElement<LargeResourceStorageObjectManager>(false);
                    if(lrStorage != null && !lrStorage.IsEmpty)
                    {
                        lrsInChests.Add(lrStorage.CurrentType);
                    }
                }
            }

            return lrsInChests;
        }
    }
}
