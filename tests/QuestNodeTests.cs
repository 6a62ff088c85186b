/*
 * Checks quest nodes on their own, outside a quest. Each node is a copy of a Resources asset,
 * initialized against the player and enabled. The tests then drive the settlement through Nodes
 * helpers, hiring, orders and inventory moves, and read IsProcessed and the objective text.
 * Reloaded saves a node's state into a SaveRegister and loads it into a fresh copy, so the
 * counters must survive that round trip. The cases cover settler and well counts, workshop orders,
 * the player house and taxes, storage stock, and item moves between the player and the storage.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.InteractionControls.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;
using Object = UnityEngine.Object;

namespace VF.Settlement.Tests
{
    public class QuestNodeTests
    {
        [Fact]
        public void QuestNodesCountWhatTheyWatchPublishTheirProgressCompleteAndKeepTheirCounterThroughASave()
        {
            SettlementStart start = Nodes.Start();
            QuestNode settlers = Quest(start, "SettlersAmount");
            QuestNode well = Quest(start, "AssignSettlerToWell");
            List<string> published = new List<string>();
            // Records the objective text on each OnUpdate, to prove how many updates the well node
            // publishes and with what count.
            well.OnUpdate += p_node => published.Add(p_node.GetObjectiveText());

            ISettlerAiManager first = Nodes.NewSettler(start);
            // The new settler plus the hire makes two settlers. That completes the settlers node
            // at 2/2, while the well node publishes one update at 1/2.
            start.HireAtWell();

            Assert.True(settlers.IsProcessed);
            Assert.Equal("Gather settlers: 2/2", settlers.GetObjectiveText());
            Assert.False(well.IsProcessed);
            Assert.Equal(new[] { "Assign settlers to the Well: 1/2" }, published);
            start.HireAtWell();
            Assert.True(well.IsProcessed);
            // The second hire completes the well node, and its 2/2 count survives a save and load
            // into a fresh node.
            Assert.Equal("Assign settlers to the Well: 2/2", Reloaded(start, well).GetObjectiveText());

            // Destroying a settler's GameObject lowers the settlers count after a frame. A loaded
            // copy of the completed node shows 1/2.
            Object.Destroy(first.Container.GameObject);
            start.RunFrames(1);
            Assert.Equal("Gather settlers: 1/2", Reloaded(start, settlers).GetObjectiveText());
        }

        [Fact]
        public void WorkshopNodesWatchOnlyTheirBlueprintAndOrderScheme()
        {
            SettlementStart start = Nodes.Start();
            QuestNode well = Quest(start, "AssignSettlerToWell");
            QuestNode order = Quest(start, "SalveOrder");
            IProductionBuildingManager workshop = Nodes.Workshop(start);

            // A worker in the workshop does not count toward the well node, and an order for
            // Firewood does not complete the Salve order node.
            Nodes.Worker(start);
            Order(workshop, "Firewood");
            Assert.Equal("Assign settlers to the Well: 0/2", well.GetObjectiveText());
            Assert.False(order.IsProcessed);

            Order(workshop, "Salve");
            Assert.True(order.IsProcessed);
            Assert.Equal("Order Healing Salve in a workshop", order.GetObjectiveText());
        }

        [Fact]
        public void HouseAndTaxNodesCompleteOnTheirOwnEvent()
        {
            SettlementStart start = Nodes.Start();
            QuestNode house = Quest(start, "AssignPlayerHouse");
            QuestNode taxes = Quest(start, "CollectTaxes");
            QuestNode coins = Quest(start, "TempCollectTaxes");
            Nodes.NewSettler(start);

            start.Scene.GetElement<SettlementSceneManager>(true).SetPlayerHouse(start.Houses[0]);
            // Lapses the remaining minutes of the day: from minute 480, 1440 - 480 = 960. At that
            // point the house and tax nodes are done, but coin collection is not.
            Nodes.Lapse(start, 24 * 60 - Nodes.Minute(start));
            Assert.Equal((true, true, false), (house.IsProcessed, taxes.IsProcessed, coins.IsProcessed));

            InteractionPlayerManager player = start.Player.GetElement<InteractionPlayerManager>(true);
            player.Select((IInteractableObjectManager)start.TaxChest);
            // Interacting with the tax chest, then one frame, completes the separate
            // TempCollectTaxes node.
            player.Interact();
            start.RunFrames(1);
            Assert.True(coins.IsProcessed);
            Assert.Equal("Collect the taxes", coins.GetObjectiveText());
        }

        [Fact]
        public void LootableConstructionCountsStorageItemsAndLargeResourcesUpToTheirAmounts()
        {
            SettlementStart start = Nodes.Start();
            QuestNode stock = Quest(start, "StockStorage");
            IStorageSceneManager storages = start.Scene.GetElement<IStorageSceneManager>(true);
            Assert.Equal("Stock the storage\n- Bread [40/42]\n- Log [6/8]\n", stock.GetObjectiveText());

            // Adding 3 Logs gives 9, which is shown as 8/8, but the node stays open while Bread is
            // at 40 of 42.
            storages.AddLargeResource(Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log"), 3);
            Assert.False(stock.IsProcessed);
            storages.Add(new ItemStack(start.Scene, Nodes.Item("Bread").CreateEntityInstance(start.Scene, 0u, "", true), 2));

            Assert.True(stock.IsProcessed);
            // Once every line reaches its amount, each line is wrapped in <s> tags, and the
            // reloaded node shows the same text.
            Assert.Equal("Stock the storage\n<s>- Bread [42/42]</s>\n<s>- Log [8/8]</s>\n", Reloaded(start, stock).GetObjectiveText());
        }

        [Fact]
        public void StorageNodesCountTheirItemMovedBetweenThePlayerAndTheStorageInTheirDirection()
        {
            SettlementStart start = Nodes.Start();
            QuestNode bring = Quest(start, "BringBread");
            QuestNode take = Quest(start, "TakeBread");
            IInventorySceneManager inventories = start.Scene.GetElement<IInventorySceneManager>(true);
            IInventoryObjectManager player = start.Player.GetElement<IInventoryObjectManager>(true);
            IInventoryObjectManager storage = start.Storage.Chest.Inventory;
            // The player gets 6 Bread and 6 Herbs. Herbs are moved too, to show that a node counts
            // only its own item.
            player.Add(Nodes.Item("Bread"), "", 6);
            player.Add(Nodes.Item("Herbs"), "", 6);

            Move(player, storage, "Bread", 3);
            Move(player, storage, "Herbs", 6);
            Move(storage, player, "Bread", 4);
            // 3 Bread went into the storage and 4 came out. The Herbs move changed neither count.
            Assert.Equal(("Bring Bread to the storage: 3/5", "Take Bread from the storage: 4/5"), (bring.GetObjectiveText(), take.GetObjectiveText()));

            Move(player, storage, "Bread", 3);
            Assert.Equal((true, false), (bring.IsProcessed, take.IsProcessed));
            // The bring count keeps growing past its target, 6 of 5, and reloads as 6/5, while
            // take stays open at 4/5.
            Assert.Equal("Bring Bread to the storage: 6/5", Reloaded(start, bring).GetObjectiveText());

            // Copies the source stack for the item and overrides its amount, so only p_amount is
            // moved.
            void Move(IInventoryObjectManager p_from, IInventoryObjectManager p_to, string p_item, int p_amount) =>
                inventories.MoveItem(p_from, p_to, new ItemStack(p_from.GetStack(Nodes.Item(p_item))) { Amount = p_amount });
        }

        private static QuestNode Quest(SettlementStart p_start, string p_name)
        {
            // Works on an instantiated copy, so Initialize, Enable and the counters change the
            // copy rather than the asset loaded from Resources.
            QuestNode node = Object.Instantiate(Resources.Load<QuestNode>("Settlement/Quests/" + p_name));
            node.Initialize(p_start.Player);
            node.Enable();
            return node;
        }

        /// <summary>
        /// Creates an order with an infinite limit, which is enough to trigger an order node
        /// watching that scheme.
        /// </summary>
        private static void Order(IProductionBuildingManager p_workshop, string p_scheme) => p_workshop.OrdersController.CreateOrder(
            Resources.Load<ProductionOrderSchemeSO>("Settlement/Production/" + p_scheme), new ProductionInfiniteOrderLimit(), true);

        private static QuestNode Reloaded(SettlementStart p_start, QuestNode p_node)
        {
            SaveRegister register = new SaveRegister();
            RegisterController.Save(register, p_node.Save);
            // Instantiate appends "(Clone)" to the name, so it is stripped to find the asset path
            // again. The fresh copy is initialized but never enabled before loading.
            QuestNode loaded = Object.Instantiate(Resources.Load<QuestNode>("Settlement/Quests/" + p_node.name.Replace("(Clone)", "")));
            loaded.Initialize(p_start.Player);
            RegisterController.Load(new[] { new KeyValuePair<SaveRegister, Action<ILoadRegisterController>>(register, loaded.Load) });
            return loaded;
        }
    }
}
