using System;
using System.IO;
using System.Linq;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    /// <summary>
    /// Each test calls Build, which resets Host and builds a new settlement, so no state carries
    /// over between tests.
    /// </summary>
    public class GatheringTests
    {
        private SettlementStart _start;
        private GatheringBuildingManager _hut;

        private IStorageSceneManager Storage => _start.Scene.GetElement<IStorageSceneManager>(true);
        private static LargeResourceTypeSO Log => Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log");
        private int Chest(string p_item) => _hut.Chest.Inventory.GetItemAmount(Nodes.Item(p_item));
        private int Notifications(string p_text) => _start.Scene.GetElement<NotificationSceneManager>(true).Notifications.Count(p_n => p_n.Text.Contains(p_text));

        /// <summary>
        /// Spawns one settler at (-14, 0, 0) and enables the given orders by index. The worker is
        /// returned unassigned, so each test decides when the hut gets a worker.
        /// </summary>
        private WorkplaceAiManager Build(params int[] p_orders)
        {
            Host.Reset();
            _start = new SettlementStart();
            _start.Build();
            _hut = _start.Constructions.Select(p_c => p_c.Implementer).OfType<GatheringBuildingManager>().Single();
            ISettlerAiManager settler = _start.Settlers.CreateSettler(_start.Settlers.SettlersDatabase.Elements[0], false, new Vector3(-14f, 0f, 0f), true);
            _start.RunFrames(1);
            WorkplaceAiManager worker = settler.Container.GetElement<WorkplaceAiManager>(true);
            Array.ForEach(p_orders, p_i => _hut.OrdersController.Orders[p_i].Enabled = true);
            return worker;
        }

        [Fact]
        public void EnabledOrdersGatherLootIntoTheChestAndLogsOntoTheRackWithTheAxeAndTrainTheWorker()
        {
            WorkplaceAiManager worker = Build(0, 1);
            ToolItem axe = (ToolItem)Storage.GetStacks(Nodes.Item("Axe")).Single().Item;
            // No worker is assigned yet, so 180 frames must leave the chest empty. Enabled orders
            // alone gather nothing.
            _start.RunFrames(180);
            Assert.Empty(_hut.Chest.Inventory.GetAllStacks());

            _hut.SettlersController.AddSettler(worker);
            _start.RunFrames(180);

            int logs = _hut.LargeResourcesController.GetAmount(Log);
            Assert.True(Chest("Herbs") >= 4 && logs >= 2);
            // Each log gathered costs the axe 10 durability from 100. For example, 2 logs leave
            // 80.
            Assert.Equal(100 - 10 * logs, axe.Durability);
            // The attribute name is used as it stands. Any level above 1 shows the work raised it.
            Assert.True(worker.Settler.Attributes.AttributeLevels[_hut.SettlersProfession.Attribiute] > 1f);
        }

        [Fact]
        public void EachIntervalYieldsAsManyGroupsAsTheBoardShowsAndKeepsOnlyTheRemainder()
        {
            WorkplaceAiManager worker = Build(0);
            _hut.SettlersController.AddSettler(worker);
            _hut.SettlersController.AddSettler(SettlerScene.Create(_start)[0].Container.GetElement<WorkplaceAiManager>(true));
            GatheringOrderController herbs = _hut.OrdersController.Orders[0];
            for (int interval = 0; interval < 4; interval++)
            {
                // The expected count is taken before the frames run, so it uses the group count
                // shown at the start of the interval: 2 herbs per group. Here 60 frames stand for
                // one interval.
                int expected = Chest("Herbs") + 2 * _hut.OrdersController.GetGroupsAmount(herbs);
                _start.RunFrames(60);
                Assert.Equal(expected, Chest("Herbs"));
                // A percentage below 1 after each interval shows only the remainder is kept.
                Assert.InRange(_hut.OrdersController.GetOrderPercentage(herbs), 0f, 0.99f);
            }
        }

        [Fact]
        public void LockedOrdersWaitForTheirTierUpgradeWhichTheEfficiencyUpgradeDoesNotGive()
        {
            WorkplaceAiManager worker = Build(2);
            _hut.SettlersController.AddSettler(worker);
            var upgrades = _hut.Construction.Site.GetUpgradesElements();
            // upgrades[1] must leave order 2 locked, while upgrades[0] unlocks it.
            _hut.Construction.BuildUpgrade(upgrades[1]);
            _start.RunFrames(120);
            Assert.True(_hut.OrdersController.Orders[2].Locked);
            Assert.Equal(0, Chest("Firewood"));

            _hut.Construction.BuildUpgrade(upgrades[0]);
            _start.RunFrames(120);
            Assert.False(_hut.OrdersController.Orders[2].Locked);
            Assert.True(Chest("Firewood") > 0);
        }

        [Fact]
        public void WithoutAnAxeTheLogOrderGathersNothingAndWarnsEachInterval()
        {
            WorkplaceAiManager worker = Build(1);
            // Removes one axe, so the log order finds no tool.
            Storage.Remove(Nodes.Item("Axe"), "", 1);
            _hut.SettlersController.AddSettler(worker);
            _start.RunFrames(150);

            Assert.Equal(0, _hut.LargeResourcesController.GetAmount(Log));
            // 150 frames span two 60-frame intervals, so there is one warning per interval and two
            // in all.
            Assert.Equal(2, Notifications("the workers lack tools"));
            Assert.Equal("Tool", _hut.GetMissingTools().Single().name);
        }

        [Fact]
        public void WhatDoesNotFitWaitsWithOneLackOfSpaceNoticeAndLandsOnceThereIsRoom()
        {
            WorkplaceAiManager worker = Build(0, 1);
            // Ten firewood fill the chest and 8 logs fill the rack, which holds 8 (see the global
            // test), so nothing gathered fits.
            _hut.Chest.Inventory.Add(Nodes.Item("Firewood"), "", 10);
            _hut.LargeResourcesController.Add(Log, 8);
            _hut.SettlersController.AddSettler(worker);
            _start.RunFrames(240);
            Assert.True(_hut.OrdersController.IsChestFull);
            Assert.Equal(0, Chest("Herbs"));
            // Over 240 frames the full chest is reported only once, not once per interval.
            Assert.Equal(1, Notifications("A workplace chest is full"));

            _hut.Chest.Inventory.Remove(Nodes.Item("Firewood"), "", 10);
            _hut.LargeResourcesController.Remove(Log, 8);
            // One frame after room is made, the held-back goods land: 2 herbs and 1 log.
            _start.RunFrames(1);
            Assert.False(_hut.OrdersController.IsChestFull);
            Assert.Equal(2, Chest("Herbs"));
            Assert.Equal(1, _hut.LargeResourcesController.GetAmount(Log));
        }

        [Fact]
        public void AHutStillBeingBuiltKeepsWhatItGathersUntilItsChestIsBuilt()
        {
            WorkplaceAiManager worker = Build();
            // The placed site is not built, so its chest counts as full and gathered herbs are
            // held back.
            IConstruction site = _start.Scene.GetElement<IConstructionSceneManager>(true).Place(Resources.Load<GameObject>("Settlement/Prefabs/GatheringBuilding"), new Vector3(-30f, 0f, 0f));
            _start.RunFrames(1);
            _hut = (GatheringBuildingManager)site.Implementer;
            _hut.OrdersController.Orders[0].Enabled = true;
            _hut.SettlersController.AddSettler(worker);
            _start.RunFrames(60);
            Assert.True(_hut.OrdersController.IsChestFull);

            site.Build();
            _start.RunFrames(1);
            // The 4 herbs held over the 60 frames arrive once the chest exists.
            Assert.Equal(4, Chest("Herbs"));
        }

        [Fact]
        public void LogsAddedOrTakenGloballyUseTheHutsRackFirstAndTheStorageForTheRest()
        {
            Build();
            int stored = Storage.GetLargeResource(Log);
            Assert.True(_hut.LargeResourcesController.AddGlobal(Log, 10));
            // The rack takes 8 of the 10 logs and storage takes the other 2.
            Assert.Equal((8, stored + 2), (_hut.LargeResourcesController.GetAmount(Log), Storage.GetLargeResource(Log)));
            Assert.True(_hut.LargeResourcesController.RemoveGlobal(Log, 9));
            // Removing 9 empties the rack's 8 first, then takes 1 from storage: stored + 2 - 1 =
            // stored + 1.
            Assert.Equal((0, stored + 1), (_hut.LargeResourcesController.GetAmount(Log), Storage.GetLargeResource(Log)));
        }

        [Fact]
        public void ATimeLapseLongerThanAnIntervalOverFourHoursGathersOncePerInterval()
        {
            string root = Resources.RootPath;
            // The JSON configs are copied to a temp folder so the interval edit never touches the
            // loaded resource files.
            string copy = Path.Combine(Path.GetTempPath(), "vf-gathering-" + Guid.NewGuid());
            foreach (string file in Directory.GetFiles(root, "*.json", SearchOption.AllDirectories))
            {
                string target = Path.Combine(copy, Path.GetRelativePath(root, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            string config = Path.Combine(copy, "Settlement/Construction/GatheringBuildingConfig.json");
            // Replace needs the exact JSON text. If the formatting differs, nothing is replaced
            // and the test runs with the one-hour interval.
            File.WriteAllText(config, File.ReadAllText(config).Replace("\"_interval\": {\"_hours\": 1}", "\"_interval\": {\"_hours\": 5}"));
            try
            {
                Resources.RootPath = copy;
                WorkplaceAiManager worker = Build(0);
                _hut.SettlersController.AddSettler(worker);
                // With a five-hour interval of 300 minutes, the asserts expect this lapse to
                // gather twice: 2 × 4 = 8 herbs.
                _start.Scene.GetElement<DateTimeSceneManager>(true).TimeLapse(600);

                Assert.Equal(8, Chest("Herbs"));
                Assert.Equal(300, _hut.OrdersController.TimerMinutes);
            }
            finally
            {
                // Restores the root and resets Host before deleting the copy, so later tests load
                // the original configs.
                Resources.RootPath = root;
                Host.Reset();
                Directory.Delete(copy, true);
            }
        }
    }
}
