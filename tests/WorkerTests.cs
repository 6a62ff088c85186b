/*
 * Tests how settlers work in the example settlement: how workplaces hire them up to a capacity and
 * let them go, how workplace efficiency changes with happiness, attributes and upgrades, and how a
 * building picks its best tool. Each test first calls Build, which resets the host, builds a new
 * SettlementStart and creates the requested number of settlers. Building<T> then finds that
 * settlement's single construction whose implementer is of type T.
 */
using System.Linq;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class WorkerTests
    {
        /// <summary>
        /// Set only by Build, so Building&lt;T&gt; can be called only after Build.
        /// </summary>
        private SettlementStart _start;

        /// <summary>
        /// Single throws if no construction, or more than one, has an implementer of type T.
        /// </summary>
        private T Building<T>() => _start.Constructions.Select(p_c => p_c.Implementer).OfType<T>().Single();

        private WorkplaceAiManager[] Build(int p_workers)
        {
            // The reset comes before the new settlement is built, so no test sees state left over
            // from an earlier one.
            Host.Reset();
            _start = new SettlementStart();
            _start.Build();
            // Each settler gets its own z coordinate, 0, 1, 2 and so on, so no two start at the
            // same place.
            var settlers = Enumerable.Range(0, p_workers)
                .Select(p_i => _start.Settlers.CreateSettler(_start.Settlers.SettlersDatabase.Elements[0], false, new Vector3(0f, 0f, p_i), true)).ToList();
            _start.RunFrames(1);
            return settlers.Select(p_s => p_s.Container.GetElement<WorkplaceAiManager>(true)).ToArray();
        }

        [Fact]
        public void AWorkplaceTakesWorkersUpToItsCapacityAndAWorkerMovedElsewhereLeavesIt()
        {
            WorkplaceAiManager[] workers = Build(3);
            GatheringBuildingManager hut = Building<GatheringBuildingManager>();
            ProductionBuildingManager workshop = Building<ProductionBuildingManager>();
            _start.RunFrames(10);
            // This game minute is read after the ten frames and is expected later as the hiring
            // minute.
            ulong minute = _start.Scene.GetElement<IDateTimeSceneManager>(true).Day.TotalGameMinutes;

            // AddSettler returns false once the hut is full, so three workers give true, true,
            // false.
            Assert.Equal(new[] { true, true, false }, workers.Select(hut.SettlersController.AddSettler).ToArray());
            Assert.Same(hut, workers[0].Workplace);
            Assert.Equal(minute, workers[0].BecomingEmployeeMinute);
            hut.SettlersController.IncreaseCapacity(1);
            Assert.True(hut.SettlersController.AddSettler(workers[2]));

            // The worker is moved to the workshop, and the hut must then drop it, leaving workers
            // 1 and 2.
            workers[0].SetWorkplace(workshop);
            workshop.SettlersController.AddSettler(workers[0]);
            Assert.DoesNotContain(workers[0], hut.SettlersController.Settlers);
            Assert.Same(workshop, workers[0].Workplace);
            Assert.Equal(2, hut.SettlersController.SettlerCount);

            // Each worker is removed through its own Workplace, so both hut workers leave and the
            // hut is empty.
            workers[1].Workplace.SettlersController.RemoveSettler(workers[1]);
            workers[2].Workplace.SettlersController.RemoveSettler(workers[2]);
            Assert.Null(workers[1].Workplace);
            Assert.True(hut.OrdersController.Paused);
        }

        [Fact]
        public void EfficiencyFollowsHappinessAttributesAndUpgrades()
        {
            WorkplaceAiManager[] workers = Build(2);
            ProductionBuildingManager workshop = Building<ProductionBuildingManager>();
            WorkplaceEfficiencyController efficiency = workshop.EfficiencyController;
            Assert.Equal(0f, efficiency.Efficiency);
            foreach (WorkplaceAiManager worker in workers)
            {
                workshop.SettlersController.AddSettler(worker);
                worker.Settler.Happiness.Value = 50;
            }

            // Efficiency is compared to three decimal places after each change to happiness,
            // attributes or upgrades.
            Assert.Equal(0.825f, efficiency.Efficiency, 3);
            workers[0].Settler.Happiness.Value = 100;
            Assert.Equal(1.03125f, efficiency.Efficiency, 3);
            workers[0].Settler.Attributes.SetAttributePoint(workshop.SettlersProfession.Attribiute, 10);
            Assert.Equal(1.453125f, efficiency.Efficiency, 3);
            workshop.Construction.BuildUpgrade(workshop.Construction.Site.GetUpgradesElements()[0]);
            Assert.Equal(1.953125f, efficiency.Efficiency, 3);
        }

        [Fact]
        public void TheBestToolIsTheHighestTierThenTheMostWornAboveTheNeededDurabilityAndOnlyUsedOrdersMissTools()
        {
            Build(0);
            GatheringBuildingManager hut = Building<GatheringBuildingManager>();
            IStorageSceneManager storage = _start.Scene.GetElement<IStorageSceneManager>(true);
            ItemSchemeSO axeScheme = Resources.Load<ItemSchemeSO>("Settlement/Items/Axe");
            ItemCategorySO tools = axeScheme.Data.Category;
            // Single expects the storage to hold exactly one axe stack.
            ToolItem axe = (ToolItem)storage.GetStacks(axeScheme).Single().Item;
            ToolItem wornAxe = (ToolItem)axeScheme.CreateEntityInstance(_start.Scene, 0u, "", true);
            ToolItem steelAxe = (ToolItem)Resources.Load<ItemSchemeSO>("Settlement/Items/SteelAxe").CreateEntityInstance(_start.Scene, 0u, "", true);
            wornAxe.TakeDurability(60);
            hut.Chest.Inventory.Add(wornAxe, 1);
            hut.Chest.Inventory.Add(steelAxe, 1);

            // Every tool is still above its needed durability here, so the higher-tier steel axe
            // wins.
            Assert.Same(steelAxe, hut.ToolsController.GetBestTool(tools));
            steelAxe.TakeDurability(145);
            // After the steel axe loses 145 durability, the worn axe is expected for a need of 10
            // and the plain axe for 50. No tool is expected for 101.
            Assert.Same(wornAxe, hut.ToolsController.GetBestTool(tools, 10));
            Assert.Same(axe, hut.ToolsController.GetBestTool(tools, 50));
            Assert.Null(hut.ToolsController.GetBestTool(tools, 101));

            // No order is reported as missing a tool until order 1 is enabled. Called with no
            // argument, no tools are missing even then.
            Assert.Empty(hut.GetMissingTools(101));
            hut.OrdersController.Orders[1].Enabled = true;
            Assert.Equal(tools, hut.GetMissingTools(101).Single());
            Assert.Empty(hut.GetMissingTools());
        }
    }
}
