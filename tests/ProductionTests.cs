/*
 * Runs the workshop's production orders on a simulated clock, one game minute per frame. Each test
 * calls Build, which resets the host, builds a new settlement and finds the single production
 * building. It also sets one order scheme's limit and returns Gunnar's unassigned worker. The
 * tests then assign the worker and step frames. They cover refilling inputs from storage,
 * consuming them, delivering output to the workshop chest, limit types, missing tools and a full
 * chest, and check the results through storage, chest and notification counts.
 */
using System.Linq;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class ProductionTests
    {
        /// <summary>
        /// Both fields are set by Build, so every test must call Build before using them.
        /// </summary>
        private SettlementStart _start;
        private ProductionBuildingManager _workshop;

        private IStorageSceneManager Storage => _start.Scene.GetElement<IStorageSceneManager>(true);
        private static ProductionOrderSchemeSO Scheme(string p_name) => Resources.Load<ProductionOrderSchemeSO>("Settlement/Production/" + p_name);
        private static LargeResourceTypeSO Log => Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log");
        /// <summary>
        /// Counts only the named item inside the workshop's own chest, not in settlement storage.
        /// </summary>
        private int Chest(string p_item) => _workshop.Chest.Inventory.GetItemAmount(Nodes.Item(p_item));
        /// <summary>
        /// Counts the notifications whose text contains the fragment, so a warning repeated twice
        /// counts as 2.
        /// </summary>
        private int Notifications(string p_text) => _start.Scene.GetElement<NotificationSceneManager>(true).Notifications.Count(p_n => p_n.Text.Contains(p_text));

        private WorkplaceAiManager Build(string p_scheme, ProductionOrderLimitType p_limit, int p_amount)
        {
            Host.Reset();
            _start = new SettlementStart();
            _start.Build();
            // Single throws unless exactly one construction is a ProductionBuildingManager.
            _workshop = _start.Constructions.Select(p_c => p_c.Implementer).OfType<ProductionBuildingManager>().Single();
            _start.RunFrames(1);
            // The limit type and amount are set on the workshop's entry for that scheme, after one
            // frame has run.
            _workshop.OrderSchemes[Scheme(p_scheme)].LimitType = p_limit;
            _workshop.OrderSchemes[Scheme(p_scheme)].LimitAmount = p_amount;
            // Gunnar's worker is returned but not yet assigned, so nothing is produced until a
            // test calls AddSettler.
            return _start.Gunnar.Container.GetElement<WorkplaceAiManager>(true);
        }

        [Fact]
        public void AnOrderTakesTheWorkerRefillsFromStorageConsumesAndPutsTheOutputIntoTheChestAfterItsTime()
        {
            WorkplaceAiManager worker = Build("Salve", ProductionOrderLimitType.Amount, 1);
            // Without a worker, ten frames leave storage at 4 Herbs, so no order pulls inputs
            // before someone is assigned.
            _start.RunFrames(10);
            Assert.Equal(4, Storage.GetItemAmount(Nodes.Item("Herbs")));

            _workshop.SettlersController.AddSettler(worker);
            // Within three frames of assignment the single order is Started for this worker. It
            // has taken Herbs from 4 to 2 and left Water at 3, and nothing is in the chest yet.
            _start.RunFrames(3);
            ProductionOrder order = _workshop.OrdersController.Orders.Single();
            Assert.Same(worker, order.WorkplaceAiManager);
            Assert.Equal(ProductionOrderState.Started, order.State);
            Assert.Equal(2, Storage.GetItemAmount(Nodes.Item("Herbs")));
            Assert.Equal(3, Storage.GetItemAmount(Nodes.Item("Water")));
            Assert.Equal(0, Chest("Salve"));

            // The order's duration is 60 minutes divided by efficiency and rounded up. At
            // efficiency 0.8 that is 75 frames.
            int minutes = Mathf.CeilToInt(60f / _workshop.EfficiencyController.Efficiency);
            _start.RunFrames(minutes);
            Assert.Equal(1, Chest("Salve"));
            Assert.Empty(_workshop.OrdersController.Orders);
            // With an Amount limit of 1, the finished order leaves the queue, and the worker's
            // profession attribute ends at 1.25.
            Assert.Equal(1.25f, worker.Settler.Attributes.AttributeLevels[_workshop.SettlersProfession.Attribiute]);
        }

        [Theory]
        [InlineData(ProductionOrderLimitType.Percentage, 50)]
        [InlineData(ProductionOrderLimitType.Infinite, 0)]
        [InlineData(ProductionOrderLimitType.NoProduction, 0)]
        public void TheLimitStopsOrKeepsTheProduction(ProductionOrderLimitType p_limit, int p_amount)
        {
            WorkplaceAiManager worker = Build("Salve", p_limit, p_amount);
            // Turning off settler appearance keeps AliveSettlers fixed during the 480 frames. The
            // Percentage expectation below depends on that count.
            _start.Settlers.AppearingController.Enabled = false;
            Storage.Add(new ItemStack(_start.Scene, Nodes.Item("Herbs").CreateEntityInstance(_start.Scene, 0u, "", true), 6));
            _workshop.SettlersController.AddSettler(worker);
            _start.RunFrames(480);

            // For Percentage 50, the expected count is half the living settlers, rounded up: 3
            // settlers give 2. Infinite yields 4 Salve in 480 frames, and NoProduction yields
            // none.
            int expected = p_limit switch
            {
                ProductionOrderLimitType.Percentage => Mathf.CeilToInt(_start.Settlers.AliveSettlers.Count * 0.5f),
                ProductionOrderLimitType.Infinite => 4,
                _ => 0
            };
            Assert.Equal(expected, Chest("Salve"));
        }

        [Fact]
        public void WithoutAToolTheOrderWaitsWarningOncePerDelayAndTheToolLosesDurabilityWhenItIsBack()
        {
            WorkplaceAiManager worker = Build("Firewood", ProductionOrderLimitType.Infinite, 0);
            // With the only Axe removed, the order stays in RefillResources after 90 frames. The
            // lack-of-tools warning appears twice, and the 6 Logs are untouched.
            Storage.Remove(Nodes.Item("Axe"), "", 1);
            _workshop.SettlersController.AddSettler(worker);
            _start.RunFrames(90);
            Assert.Equal(ProductionOrderState.RefillResources, _workshop.OrdersController.Orders.Single().State);
            Assert.Equal(2, Notifications("Workshop: the workers lack tools"));
            Assert.Equal("Tool", _workshop.GetMissingTools().Single().name);
            Assert.Equal(6, Storage.GetLargeResource(Log));

            ToolItem axe = (ToolItem)Nodes.Item("Axe").CreateEntityInstance(_start.Scene, 0u, "", true);
            Storage.Add(new ItemStack(_start.Scene, axe, 1));
            // One frame to pick up the new axe plus the 120-minute run scaled by efficiency
            // produces 4 Firewood. It costs one Log and takes the axe to 90 durability.
            _start.RunFrames(1 + Mathf.CeilToInt(120f / _workshop.EfficiencyController.Efficiency));
            Assert.Equal(4, Chest("Firewood"));
            Assert.Equal(90f, axe.Durability);
            Assert.Equal(5, Storage.GetLargeResource(Log));
        }

        [Fact]
        public void AnOutputTooHeavyForTheChestIsNotStartedAndTheLackOfSpaceIsNotifiedOnce()
        {
            WorkplaceAiManager worker = Build("Firewood", ProductionOrderLimitType.Infinite, 0);
            // Seven Firewood already in the chest leave too little room for the next output. The
            // order never starts, the 6 Logs are kept, and only one full-chest notification is
            // raised over 240 frames.
            _workshop.Chest.Inventory.Add(Nodes.Item("Firewood"), "", 7);
            _workshop.SettlersController.AddSettler(worker);
            _start.RunFrames(240);
            Assert.True(_workshop.OrdersController.IsChestFull);
            Assert.Equal(1, Notifications("A workplace chest is full"));
            Assert.Equal(6, Storage.GetLargeResource(Log));
            Assert.Equal(7, Chest("Firewood"));

            _workshop.Chest.Inventory.Remove(Nodes.Item("Firewood"), "", 7);
            // Emptying the chest clears IsChestFull. Two frames plus the scaled 120 minutes then
            // deliver a batch of 4.
            _start.RunFrames(2 + Mathf.CeilToInt(120f / _workshop.EfficiencyController.Efficiency));
            Assert.False(_workshop.OrdersController.IsChestFull);
            Assert.Equal(4, Chest("Firewood"));
        }
    }
}
