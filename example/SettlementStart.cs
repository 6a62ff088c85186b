/*
 * Builds a settlement scene from resources and then steps it frame by frame to simulate days.
 * Build loads the project and scene prefabs and spawns the player and four props. It then places
 * six buildings with fixed GUIDs, a watchtower and the Gunnar settler, and either loads a save or
 * stocks storage. RunFrames steps Host with a fixed frame time and presses the name picker's
 * submit button whenever the picker shows. RunDays repeats frames until the date manager signals
 * day end, hiring one idle settler at the well per frame, while StateLine summarises settlers,
 * storage and taxes. Build must run first, because every other member reads Scene or the building
 * list it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Settlement.Presentation;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace VF.Settlement.Example
{
    public class SettlementStart
    {
        /// <summary>
        /// Seconds passed to Host.RunFrame for every simulated frame.
        /// </summary>
        public const float FrameTime = 1f;

        /// <summary>
        /// Loaded in this order and handed to Project.Setup, so a type lookup over the databases
        /// sees them in this order.
        /// </summary>
        private static readonly string[] Databases =
        {
            "Settlement/Databases/ItemsDatabase", "Settlement/Databases/ItemTypesDatabase", "Settlement/Databases/StorageTypesDatabase",
            "Settlement/Databases/LargeResourcesDatabase", "Settlement/Databases/SettlerSchemesDatabase", "Settlement/Databases/SettlerAttributesDatabase",
            "Settlement/Databases/ProductionOrdersDatabase", "Framework/Construction/ConstructionTypesDatabase", "Framework/Interaction/InteractionsDatabase"
        };

        /// <summary>
        /// Order matters: the index sets each building's GUID, and Building&lt;T&gt; returns the
        /// first match, so Storage and Well resolve to these entries.
        /// </summary>
        private static readonly (string Prefab, Vector3 Position)[] Buildings =
        {
            ("Settlement/Prefabs/Storage", new Vector3(0f, 0f, 0f)), ("Settlement/Prefabs/Well", new Vector3(12f, 0f, 0f)),
            ("Settlement/Prefabs/SmallHouse", new Vector3(0f, 0f, 15f)), ("Settlement/Prefabs/MediumHouse", new Vector3(12f, 0f, 15f)),
            ("Settlement/Prefabs/GatheringBuilding", new Vector3(-15f, 0f, 0f)), ("Settlement/Prefabs/ProductionBuilding", new Vector3(24f, 0f, 0f))
        };

        /// <summary>
        /// Item resource paths with the total amount to put into storage on a new game.
        /// </summary>
        private static readonly (string Item, int Amount)[] StartingStock =
        {
            ("Settlement/Items/Water", 4), ("Settlement/Items/Waterskin", 12), ("Settlement/Items/Bread", 40), ("Settlement/Items/Firewood", 20),
            ("Settlement/Items/Herbs", 4), ("Settlement/Items/Tunic", 3), ("Settlement/Items/Axe", 1)
        };

        /// <summary>
        /// Placement order: the six Buildings entries first, then the watchtower.
        /// </summary>
        private readonly List<IConstruction> _constructions = new List<IConstruction>();
        /// <summary>
        /// Set by the OnDayEnd handler and cleared at the start of each day in RunDays.
        /// </summary>
        private bool _dayEnded;
        /// <summary>
        /// Cached on first use by SubmitSuggestedName.
        /// </summary>
        private UiElement _namePicker;

        public GameObject MenuWarrior { get; private set; }
        public ProjectContainer Project { get; private set; }
        public SceneContainer Scene { get; private set; }
        public IObjectContainer Player { get; private set; }
        public ITaxChestObjectManager TaxChest { get; private set; }
        public IWorkStationObjectManager WorkStation { get; private set; }
        public IDoorInteractable Door { get; private set; }
        public ISettlerAiManager Gunnar { get; private set; }
        public IReadOnlyList<IConstruction> Constructions => _constructions;
        public IStorage Storage => Building<IStorage>();
        public WellBuildingManager Well => Building<WellBuildingManager>();
        /// <summary>
        /// Builds a new list on every access.
        /// </summary>
        public IReadOnlyList<IHouseBuildingManager> Houses => _constructions.Select(p_x => p_x.Implementer).OfType<IHouseBuildingManager>().ToList();
        /// <summary>
        /// Required lookup, so it throws if the scene has no settlers manager.
        /// </summary>
        public ISettlersSceneManager Settlers => Scene.GetElement<ISettlersSceneManager>(true);
        public int DaysEnded { get; private set; }

        /// <summary>
        /// With a save path the save is loaded and no starting stock is added. Without one, storage
        /// is stocked and settlers start appearing.
        /// </summary>
        public void Build(string p_savePath = null)
        {
            Project = Object.Instantiate(Resources.Load<GameObject>("Settlement/Project")).GetComponent<ProjectContainer>();
            // Each database path is loaded as a ScriptableObject before the project is set up.
            Project.Setup(Databases.Select(Resources.Load<ScriptableObject>));
            Scene = Object.Instantiate(Resources.Load<GameObject>("Settlement/Scene")).GetComponent<SceneContainer>();
            // The scene is set up against the project before any object is spawned into it.
            Scene.Setup(Project);

            Player = Spawn("Settlement/Prefabs/Player", new Vector3(5f, 0f, 8f));
            // Project.Player has to be set before the buildings and settlers below are created.
            Project.Player = Player;
            Spawn("Settlement/Prefabs/ExpeditionTable", new Vector3(-5f, 0f, 5f));
            TaxChest = Spawn("Settlement/Prefabs/TaxChest", new Vector3(5f, 0f, 5f)).GetElement<ITaxChestObjectManager>(true);
            WorkStation = Spawn("Settlement/Prefabs/WorkStation", new Vector3(-6f, 0f, 10f)).GetElement<IWorkStationObjectManager>(true);
            Door = Spawn("Settlement/Prefabs/Door", new Vector3(5f, 0f, 11f)).GetElement<IDoorInteractable>(true);

            IConstructionSceneManager constructions = Scene.GetElement<IConstructionSceneManager>(true);
            foreach ((string prefab, Vector3 position) in Buildings)
            {
                // After placement, each building gets a GUID whose first field is its 1-based
                // index, read before Add. Storage gets 00000001-0000-0000-0000-000000000000 and
                // ProductionBuilding gets 00000006-…, the same on every run.
                IConstruction construction = constructions.Place(Resources.Load<GameObject>(prefab), position);
                ((ObjectInstaller)construction.Container).Guid = new Guid(_constructions.Count + 1, 0, 0, new byte[8]);
                _constructions.Add(construction);
            }

            // The watchtower is placed outside the loop, so it keeps the GUID its ObjectInstaller
            // chose in Awake.
            _constructions.Add(constructions.Place(Resources.Load<GameObject>("Settlement/Prefabs/Watchtower"), new Vector3(30f, 0f, 30f)));
            // Its GUID is then replaced by the constant from SettlersSceneConfigSO, so it is the
            // same on every run.
            Gunnar = Settlers.CreateSettler(Resources.Load<SettlerSchemeSO>("Settlement/Settlers/Gunnar"), false, new Vector3(6f, 0f, 8f), false);
            ((ObjectInstaller)Gunnar.Container).Guid = Guid.Parse(SettlersSceneConfigSO.GUNNAR_CHARACTER_GUID);

            // One frame runs before the day-end hook is attached, so a day ending during it does
            // not set _dayEnded.
            RunFrames(1);
            // RunDays reads this flag. The handler stays attached for the scene's lifetime.
            Scene.GetElement<IDateTimeSceneManager>(true).Day.OnDayEnd += () => _dayEnded = true;
            if (p_savePath != null)
            {
                // With a save, every construction except storage is built before the load. Storage
                // is first built after the load, by the loop below, which also calls Build on the
                // others a second time.
                _constructions.Where(p_construction => p_construction.Implementer is not IStorage).ToList().ForEach(p_construction => p_construction.Build());
                Scene.GetElement<SaveSceneManager>(true).Load(p_savePath);
            }

            // Without a save this is the only Build call each construction gets.
            _constructions.ForEach(p_construction => p_construction.Build());
            if (p_savePath == null)
            {
                // Starting stock and settler arrivals apply only to a new game. A loaded save
                // brings its own state.
                Stock();
                Settlers.AppearingController.Enabled = true;
            }

            MenuWarrior = Object.Instantiate(Resources.Load<MenuWarriorManager>("Settlement/MenuWarrior")).gameObject;
        }

        /// <summary>
        /// After every frame the name picker is checked, so a prompt that opens mid-run never
        /// blocks the simulation.
        /// </summary>
        public void RunFrames(int p_frames)
        {
            for (int i = 0; i < p_frames; i++)
            {
                Host.RunFrame(FrameTime);
                SubmitSuggestedName();
            }
        }

        /// <summary>
        /// Each day runs frames until OnDayEnd fires, so a day that never ends never returns.
        /// p_days of 0 or less runs nothing. The callback gets the running DaysEnded total, so two
        /// RunDays(2) calls report 1, 2, 3 and 4.
        /// </summary>
        public void RunDays(int p_days, Action<int> p_onDayEnd)
        {
            for (int day = 1; day <= p_days; day++)
            {
                // The flag is cleared before the first frame so a day end from an earlier call is
                // not counted again.
                _dayEnded = false;
                while (!_dayEnded)
                {
                    RunFrames(1);
                    // At most one settler is hired per frame.
                    HireAtWell();
                }

                DaysEnded++;
                p_onDayEnd(DaysEnded);
            }
        }

        public string StateLine()
        {
            IReadOnlyList<ISettlerAiManager> settlers = Settlers.AliveSettlers;
            int housed = settlers.Count(p_settler => p_settler.House != null);
            // The workplace manager is looked up as optional, so a settler without one counts as
            // unemployed.
            int employed = settlers.Count(p_settler => p_settler.Container.GetElement<IWorkplaceAiManager>()?.Workplace != null);
            int happiness = Scene.GetElement<IHappinessSceneManager>(true).GetAverageSettlersHappiness(settlers);
            // Any sickness state other than Healthy counts as sick.
            int sick = settlers.Count(p_settler => p_settler.Sickness.State != SicknessState.Healthy);
            int taxes = Scene.GetElement<ITaxesSceneManager>(true).GetTaxes();
            return $"Day {DaysEnded}: settlers {settlers.Count} (housed {housed}, employed {employed}), happiness {happiness}, sick {sick}, " +
                   $"storage [{StorageContents()}], taxes {taxes}";
        }

        /// <summary>
        /// Item stacks from every storage are merged by item name and listed first, followed by
        /// every large resource type with its amount, zero included. No storage contents gives an
        /// empty string.
        /// </summary>
        private string StorageContents()
        {
            IStorageSceneManager storages = Scene.GetElement<IStorageSceneManager>(true);
            // Capacities without an inventory are skipped. For example, 12 stacks of 1 of the same
            // item show as one entry with 12.
            IEnumerable<string> items = storages.StorageItemsLookup.Values
                .Where(p_capacity => p_capacity.Inventory != null)
                .SelectMany(p_capacity => p_capacity.Inventory.ItemStacksLookup.Values.SelectMany(p_stacks => p_stacks.Values))
                .GroupBy(p_stack => p_stack.Item.Name)
                .Select(p_group => $"{p_group.Key} {p_group.Sum(p_stack => p_stack.Amount)}");
            // Every type in the database is listed, whether or not any is stored.
            IEnumerable<string> largeResources = storages.LargeResourcesDatabase.Elements
                .Select(p_type => $"{p_type.Name} {storages.GetLargeResource(p_type)}");
            return string.Join(", ", items.Concat(largeResources));
        }

        /// <summary>
        /// The prefab's root must carry an ObjectInstaller, whose container is returned.
        /// </summary>
        private IObjectContainer Spawn(string p_prefab, Vector3 p_position)
        {
            GameObject instance = Scene.InstantiatePrefab(Resources.Load<GameObject>(p_prefab), p_position, Quaternion.identity);
            return instance.GetComponent<ObjectInstaller>().ObjectContainer;
        }

        /// <summary>
        /// Returns the first construction implementer of type T in placement order, or null when
        /// none matches.
        /// </summary>
        private T Building<T>() where T : class => _constructions.Select(p_construction => p_construction.Implementer).OfType<T>().FirstOrDefault();

        private void Stock()
        {
            IStorageSceneManager storages = Scene.GetElement<IStorageSceneManager>(true);
            foreach ((string path, int amount) in StartingStock)
            {
                ItemSchemeSO scheme = Resources.Load<ItemSchemeSO>(path);
                // A stackable item becomes one stack of the full amount. A non-stackable one
                // becomes one stack per unit: 40 stackable gives one stack of 40, and 12
                // non-stackable gives 12 stacks of 1.
                int stacks = scheme.Data.Stackable ? 1 : amount;
                for (int i = 0; i < stacks; i++)
                {
                    // amount / stacks is either amount / 1 or amount / amount. A zero amount that
                    // is not stackable skips the loop, so the division never sees zero.
                    storages.Add(new ItemStack(Scene, scheme.CreateEntityInstance(Scene, 0u, "", true), amount / stacks));
                }
            }

            // Large resources are added apart from item stacks.
            storages.AddLargeResource(Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log"), 6);
        }

        private void SubmitSuggestedName()
        {
            // The panel element is looked up once and reused on later frames.
            _namePicker ??= Scene.GetElement<IUISceneManager>(true).GetPanel<SettlementHudUIController>().PanelReferences.PanelElements[1];
            // The button's click handlers are invoked directly, so whatever name the picker shows
            // is accepted.
            if (_namePicker.gameObject.activeSelf)
            {
                _namePicker.GetReference<Button>("Submit_Button").onClick.Invoke();
            }
        }

        public void HireAtWell()
        {
            WellBuildingManager well = Well;
            // A full well gets no new settlers, and nothing else is checked.
            if (well.SettlersController.IsSettlerLimitReached())
            {
                return;
            }

            // The first alive settler that has a WorkplaceAiManager with no workplace is chosen.
            // Settlers without that manager are skipped.
            WorkplaceAiManager worker = Settlers.AliveSettlers
                .Select(p_settler => p_settler.Container.GetElement<WorkplaceAiManager>())
                .FirstOrDefault(p_workplace => p_workplace != null && p_workplace.Workplace == null);
            if (worker != null)
            {
                well.SettlersController.AddSettler(worker);
            }
        }
    }
}
