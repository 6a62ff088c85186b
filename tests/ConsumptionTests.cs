using System.Linq;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class ConsumptionTests
    {
        private const ulong ConsumptionTime = 850;

        [Fact]
        public void AtTheConsumptionHourSettlersTakeFromTheirHouseThenFromStorage()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager[] settlers = SettlerScene.Create(start, 3).Append(start.Gunnar).ToArray();
            IStorageSceneManager storage = start.Scene.GetElement<IStorageSceneManager>(true);
            start.Houses[0].Chest.Inventory.Add(Stack(start, "Bread", 3));
            int bread = Amount(storage, "Bread"), waterskins = Amount(storage, "Waterskin"), durability = TunicDurability(storage);

            SettlerScene.LapseTo(start, ConsumptionTime);
            Assert.True(start.Houses[0].Chest.Inventory.IsEmpty);
            Assert.Equal(bread - 4 * 2 + 3, Amount(storage, "Bread"));
            Assert.Equal(6 - 4, storage.GetLargeResource(Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log")));
            Assert.Equal(0, Amount(storage, "Water"));
            Assert.Equal(waterskins + 4, Amount(storage, "Waterskin"));
            Assert.Equal(durability - 4 * 20, TunicDurability(storage));
            Assert.Equal(new[] { 0f, 0f, 1f, 1f }, settlers.Select(p_settler => p_settler.Needs.Consumption.HydrationConsumed).OrderBy(p_x => p_x));
            Assert.Equal(new[] { 1, 1, 0, 0 }, settlers.Select(p_settler => p_settler.Needs.Consumption.CriticalHydrationDaysPenalty).OrderByDescending(p_x => p_x));
            Assert.All(settlers, p_settler => Assert.Equal(1f, p_settler.Needs.Consumption.NutritionConsumed * p_settler.Needs.Consumption.FuelConsumed));
            Assert.Equal(new[] { "The settlers ran out of water." }, SettlerScene.Notes(start).Where(p_note => p_note.Contains("ran out")));
        }

        [Fact]
        public void ClothesWithLessThanADaysWearLeftAreWornOutToo()
        {
            SettlementStart start = SettlerScene.Start();
            IStorageSceneManager storage = start.Scene.GetElement<IStorageSceneManager>(true);
            foreach (ItemStack tunic in storage.GetStacks(Resources.Load<ItemSchemeSO>("Settlement/Items/Tunic")))
            {
                ((ClothItem)tunic.Item).Durability = 10;
            }

            SettlerScene.LapseTo(start, ConsumptionTime);
            Assert.Equal(1, Amount(storage, "Tunic"));
            Assert.Equal(1f, start.Gunnar.Needs.Consumption.ClothingConsumed);
        }

        [Fact]
        public void ANeedSwitchedOffIsNotConsumedAndCountsAsMet()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager[] settlers = SettlerScene.Create(start, 4);
            ISettlersConsumptionSceneManager consumption = start.Scene.GetElement<ISettlersConsumptionSceneManager>(true);
            consumption.EnableHydrationNeed = consumption.EnableFuelNeed = false;
            IStorageSceneManager storage = start.Scene.GetElement<IStorageSceneManager>(true);
            int water = Amount(storage, "Water");

            SettlerScene.LapseTo(start, ConsumptionTime);
            Assert.Equal(water, Amount(storage, "Water"));
            Assert.Equal(6, storage.GetLargeResource(Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log")));
            Assert.All(settlers, p_settler => Assert.Equal(1f, p_settler.Needs.Consumption.TotalConsumption));
            Assert.DoesNotContain(SettlerScene.Notes(start), p_note => p_note.Contains("ran out"));
        }

        [Fact]
        public void PartlyUsedWaterIsLoweredAndEmptyWaterskinsGoBackOnceWhenTheStorageIsFull()
        {
            SettlementStart start = SettlerScene.Start();
            SettlerScene.Create(start, 3);
            start.Scene.GetElement<ISettlersConsumptionSceneManager>(true).EnableNutritionNeed = false;
            IStorageSceneManager storage = start.Scene.GetElement<IStorageSceneManager>(true);
            storage.Remove(Resources.Load<ItemSchemeSO>("Settlement/Items/Water"), "", Amount(storage, "Water"));
            ItemStack partlyUsed = Stack(start, "Water", 1);
            ((UsableItem)partlyUsed.Item).UsageValue = 5f;
            start.Houses[0].Chest.Inventory.Add(partlyUsed);
            start.Houses[1].Chest.Inventory.Add(Stack(start, "Water", 2));
            while (storage.Add(Stack(start, "Waterskin", 1)))
            {
            }

            int waterskins = Amount(storage, "Waterskin");
            SettlerScene.LapseTo(start, ConsumptionTime);
            Assert.Equal(1f, ((UsableItem)partlyUsed.Item).UsageValue);
            Assert.True(start.Houses[0].Chest.Inventory.HasItem(partlyUsed));
            Assert.Equal(waterskins, Amount(storage, "Waterskin"));
            Assert.Equal(2, start.Houses.Select(p_house => p_house.Chest.Inventory).Append(start.Player.GetElement<IInventoryObjectManager>(true))
                .Sum(p_inventory => p_inventory.GetItemAmount(Resources.Load<ItemSchemeSO>("Settlement/Items/Waterskin"))));
        }

        [Fact]
        public void TheTotalsForTheScreenCountEveryItemOfAStack()
        {
            SettlementStart start = SettlerScene.Start();
            start.RunFrames(7);
            ISettlersConsumptionSceneManager consumption = start.Scene.GetElement<ISettlersConsumptionSceneManager>(true);
            Assert.Equal(400, consumption.NutritionAmount);
            Assert.Equal(200, consumption.FuelAmount);
        }

        private static ItemStack Stack(SettlementStart p_start, string p_item, int p_amount) =>
            new ItemStack(p_start.Scene, Resources.Load<ItemSchemeSO>("Settlement/Items/" + p_item).CreateEntityInstance(p_start.Scene, 0u, "", true), p_amount);

        private static int Amount(IStorageSceneManager p_storage, string p_item) => p_storage.GetItemAmount(Resources.Load<ItemSchemeSO>("Settlement/Items/" + p_item));

        private static int TunicDurability(IStorageSceneManager p_storage) =>
            p_storage.GetStacks(Resources.Load<ItemSchemeSO>("Settlement/Items/Tunic")).Sum(p_stack => ((ClothItem)p_stack.Item).Durability);
    }
}
