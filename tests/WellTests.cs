/*
 * Checks the well's water production: how fast a worker turns stored waterskins into water, where
 * each water goes, and when the warning for missing waterskins appears. Build resets the host,
 * builds the settlement with settler appearing disabled and keeps the storage scene manager. The
 * tests compare storage and chest item counts before and after calls to CreateWater or time
 * lapses.
 */
using System.Linq;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class WellTests
    {
        private SettlementStart _start;
        private IStorageSceneManager _storages;

        [Fact]
        public void AWorkerFillsAStoredWaterskinEveryIntervalTimesEfficiency()
        {
            Build();
            DateTimeSceneManager time = _start.Scene.GetElement<DateTimeSceneManager>(true);
            int water = _storages.GetItemAmount(Nodes.Item("Water")), skins = _storages.GetItemAmount(Nodes.Item("Waterskin"));

            // Without a worker the well makes nothing, so two hours leave the stored water
            // unchanged.
            time.TimeLapse(120);
            Assert.Equal(water, _storages.GetItemAmount(Nodes.Item("Water")));

            _start.Settlers.CreateSettler(Resources.Load<SettlerSchemeSO>("Settlement/Settlers/Settler_Male"), true, Vector3.zero, true);
            _start.RunFrames(1);
            _start.HireAtWell();
            // The loop mirrors the well's timer: 300 minutes scaled by efficiency, with one water
            // for each full 60. For example, efficiency 0.75 gives 225, which counts down 225,
            // 165, 105 and 45, so made is 3.
            float timer = 300 * _start.Well.EfficiencyController.Efficiency;
            int made = 0;
            for (; timer >= 60f; timer -= 60f)
            {
                made++;
            }

            time.TimeLapse(300);
            // Requiring at least 3 means the efficiency after hiring one worker must be at least
            // 0.6, because 3 × 60 = 180 of the 300 minutes.
            Assert.True(made >= 3);
            Assert.Equal(water + made, _storages.GetItemAmount(Nodes.Item("Water")));
            // Each water made uses up exactly one waterskin.
            Assert.Equal(skins - made, _storages.GetItemAmount(Nodes.Item("Waterskin")));
        }

        [Fact]
        public void WaterGoesToTheStorageElseThePlayerHouseElseAHouseAndNoWaterskinIsLostWhenWaterDoesNotFit()
        {
            Build();
            IInventoryObjectManager small = _start.Houses[0].Chest.Inventory, medium = _start.Houses[1].Chest.Inventory;
            small.Add(Nodes.Item("Waterskin"), "", 1);
            medium.Add(Nodes.Item("Waterskin"), "", 1);
            int water = _storages.GetItemAmount(Nodes.Item("Water")), skins = _storages.GetItemAmount(Nodes.Item("Waterskin"));
            // While the storages have room, the new water goes there.
            _start.Well.CreateWater();
            Assert.Equal(water + 1, _storages.GetItemAmount(Nodes.Item("Water")));

            // The storages are filled with as much bread as they have space for, so the next water
            // cannot fit there. The waterskin total drops by one, and across the two houses one
            // water and one waterskin remain.
            Assert.True(_storages.Add(new ItemStack(_start.Scene, Nodes.Item("Bread").CreateEntityInstance(_start.Scene), _storages.GetSpaceFor(Nodes.Item("Bread")))));
            _start.Well.CreateWater();
            Assert.Equal(skins - 1, _storages.GetItemAmount(Nodes.Item("Waterskin")));
            Assert.Equal(1, small.GetItemAmount(Nodes.Item("Water")) + medium.GetItemAmount(Nodes.Item("Water")));
            Assert.Equal(1, small.GetItemAmount(Nodes.Item("Waterskin")) + medium.GetItemAmount(Nodes.Item("Waterskin")));

            // Once house 0 is the player's house it is served first. It gets the water and loses
            // its waterskin, and the other house keeps its waterskins.
            _start.Scene.GetElement<SettlementSceneManager>(true).SetPlayerHouse(_start.Houses[0]);
            small.Add(Nodes.Item("Waterskin"), "", 1);
            medium.Add(Nodes.Item("Waterskin"), "", 1);
            int mediumSkins = medium.GetItemAmount(Nodes.Item("Waterskin"));
            _start.Well.CreateWater();
            Assert.Equal(1, small.GetItemAmount(Nodes.Item("Water")));
            Assert.Equal(0, small.GetItemAmount(Nodes.Item("Waterskin")));
            Assert.Equal(mediumSkins, medium.GetItemAmount(Nodes.Item("Waterskin")));
        }

        [Fact]
        public void WithNoWaterskinAnywhereTheWarningIsPrintedOnceUntilWaterFitsAgain()
        {
            Build();
            NotificationSceneManager notifications = _start.Scene.GetElement<NotificationSceneManager>(true);
            _storages.Remove(Nodes.Item("Waterskin"), "", _storages.GetItemAmount(Nodes.Item("Waterskin")));

            // Two failed attempts in a row raise only one warning, and that warning is the newest
            // notification.
            _start.Well.CreateWater();
            _start.Well.CreateWater();
            Assert.Single(notifications.Notifications.OfType<WarningNotification>());
            Assert.Equal("The well has no space for water: no empty waterskins in the storages or houses.", notifications.Notifications.Last().Text);

            // Adding a waterskin lets the next CreateWater succeed, which re-arms the warning. The
            // failure after it warns again, making two warnings in total.
            _storages.Add(new ItemStack(_start.Scene, Nodes.Item("Waterskin").CreateEntityInstance(_start.Scene), 1));
            _start.Well.CreateWater();
            _start.Well.CreateWater();
            Assert.Equal(2, notifications.Notifications.OfType<WarningNotification>().Count());
        }

        private void Build()
        {
            Host.Reset();
            _start = new SettlementStart();
            _start.Build();
            _start.Settlers.AppearingController.Enabled = false;
            _storages = _start.Scene.GetElement<IStorageSceneManager>(true);
        }
    }
}
