/*
 * Covers how settlers are assigned to houses and what happens when houses are built, upgraded,
 * deconstructed, destroyed or made the player's house. Build resets the host and builds the
 * settlement with automatic settler arrival turned off. It takes the first two houses as small and
 * medium and adds the requested number of settlers through CreateSettlers. CreateSettlers runs one
 * frame so that housing is assigned. Homeless and Residents read the assignment back. Each test
 * changes one thing and then counts residents, homeless settlers, chest contents, notifications or
 * active objects.
 */
using System.Linq;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Teleport.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class HouseTests
    {
        private SettlementStart _start;
        private HouseBuildingManager _small;
        private HouseBuildingManager _medium;

        [Fact]
        public void SettlersAreHousedUpToTheSlotsAndAHouseTakesTheHomelessOnceBuilt()
        {
            // Two plus three residents plus one homeless make six alive settlers for five created,
            // so the count includes a settler that the build itself adds.
            Build(5);
            Assert.Equal(2, _small.SettlersController.SettlerCount);
            Assert.Equal(3, _medium.SettlersController.SettlerCount);
            Assert.Equal(1, Homeless());

            // A placed but unbuilt house takes no one: the next settler raises the homeless count
            // to two, and the house has no chest yet.
            IConstruction construction = _start.Scene.GetElement<IConstructionSceneManager>(true).Place(Resources.Load<GameObject>("Settlement/Prefabs/SmallHouse"), new Vector3(30f, 0f, 15f));
            _start.RunFrames(1);
            HouseBuildingManager house = Assert.IsType<HouseBuildingManager>(construction.Implementer);
            CreateSettlers(1);
            Assert.Equal(2, Homeless());
            Assert.Null(house.Chest);

            // Building the house places both homeless settlers at once and creates its chest.
            construction.Build();
            Assert.Equal(0, Homeless());
            Assert.Equal(2, house.SettlersController.SettlerCount);
            Assert.True(Residents(house).All(p_settler => p_settler.House == house));
            Assert.NotNull(house.Chest);
        }

        [Fact]
        public void ASlotUpgradeTakesTheHomelessAndADeconstructedHouseRehousesWhomItCan()
        {
            Build(5);
            // The small house's only upgrade adds room for the one homeless settler.
            Assert.True(_small.Construction.BuildUpgrade(_small.Construction.Site.GetUpgradesElements().Single()));
            Assert.Equal(3, _small.SettlersController.SettlerCount);
            Assert.Equal(0, Homeless());

            ItemSchemeSO bread = Resources.Load<ItemSchemeSO>("Settlement/Items/Bread");
            IStorageSceneManager storages = _start.Scene.GetElement<IStorageSceneManager>(true);
            int stored = storages.GetItemAmount(bread);
            // Deconstructing the medium house moves one of its three residents into the upgraded
            // small house, which then holds four. The other two become homeless, and the 6 bread
            // in its chest go into storage.
            _medium.Chest.Inventory.Add(bread, "", 6);
            Assert.True(_medium.Construction.TryDeconstruct().IsAvailable);
            Assert.Equal(4, _small.SettlersController.SettlerCount);
            Assert.Equal(2, Homeless());
            Assert.Equal(stored + 6, storages.GetItemAmount(bread));
        }

        [Fact]
        public void AHouseDestroyedWithItsResidentsSendsThemToAHouseWithRoom()
        {
            Build(2);
            ISettlerAiManager[] residents = Residents(_small);
            // Destroying the object, rather than deconstructing it, needs one frame to take
            // effect. After that the small house's two residents are in the medium house.
            Object.Destroy(_small.Construction.GameObject);
            _start.RunFrames(1);
            Assert.Equal(3, _medium.SettlersController.SettlerCount);
            Assert.All(residents, p_settler => Assert.Same(_medium, p_settler.House));
        }

        [Fact]
        public void ASlotUpgradeOnThePlayerHouseTakesNoHomeless()
        {
            Build(5);
            // Making the small house the player's house raises the homeless count from one to two.
            _start.Scene.GetElement<SettlementSceneManager>(true).SetPlayerHouse(_small);
            Assert.Equal(2, Homeless());

            // The upgrade adds a slot, but the player's house keeps only Gunnar, so two settlers
            // stay homeless.
            Assert.True(_small.Construction.BuildUpgrade(_small.Construction.Site.GetUpgradesElements().Single()));
            Assert.Equal(new[] { _start.Gunnar }, Residents(_small));
            Assert.Equal(2, Homeless());
        }

        [Fact]
        public void SettlersSentFromAHouseAreNotRehousedInAHouseOnlyPlaced()
        {
            Build(5);
            // This house is placed and never built.
            IConstruction construction = _start.Scene.GetElement<IConstructionSceneManager>(true).Place(Resources.Load<GameObject>("Settlement/Prefabs/SmallHouse"), new Vector3(30f, 0f, 15f));
            _start.RunFrames(1);
            HouseBuildingManager placed = Assert.IsType<HouseBuildingManager>(construction.Implementer);

            // Three settlers are homeless once the medium house becomes the player's house, and
            // five after the small house is deconstructed. None of them goes to the unbuilt house.
            _start.Scene.GetElement<SettlementSceneManager>(true).SetPlayerHouse(_medium);
            Assert.Equal(3, Homeless());
            Assert.True(_small.Construction.TryDeconstruct().IsAvailable);
            Assert.Equal(5, Homeless());
            Assert.Equal(0, placed.SettlersController.SettlerCount);
        }

        [Fact]
        public void ThePlayerHouseTakesGunnarSendsItsResidentsAwayAndTheOldChestMovesIntoIt()
        {
            Build(5);
            ISettlerAiManager gunnar = _start.Gunnar;
            IStorageSceneManager storages = _start.Scene.GetElement<IStorageSceneManager>(true);
            ItemSchemeSO bread = Resources.Load<ItemSchemeSO>("Settlement/Items/Bread"), coin = Resources.Load<ItemSchemeSO>("Settlement/Items/Coin");
            ItemSchemeSO firewood = Resources.Load<ItemSchemeSO>("Settlement/Items/Firewood");
            int storedBread = storages.GetItemAmount(bread), storedFirewood = storages.GetItemAmount(firewood);
            _small.Chest.Inventory.Add(bread, "", 10);
            _small.Chest.Inventory.Add(coin, "", 7);
            // Tagging the prefab lets FindWithTag find the pouch spawned from it.
            Resources.Load<GameObject>("Framework/Items/Pouch").tag = "Pouch";
            SettlementSceneManager settlement = _start.Scene.GetElement<SettlementSceneManager>(true);

            // Moving Gunnar in sends the small house's residents away. The 10 bread go to storage,
            // and the 7 coins go into a pouch placed at the house's pouch spawn point.
            settlement.SetPlayerHouse(_small);
            Assert.Equal(new[] { gunnar }, Residents(_small));
            Assert.Equal(2, Homeless());
            Assert.Equal(storedBread + 10, storages.GetItemAmount(bread));
            GameObject pouch = GameObject.FindWithTag("Pouch");
            Assert.Equal(7, pouch.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<IInventoryObjectManager>(true).GetItemAmount(coin));
            Assert.Equal(_small.Data.PouchesSpawn.position, pouch.transform.position);

            // Ignoring the weight limit lets 30 firewood fit in the small chest, more than the new
            // chest will take below.
            _small.Chest.Inventory.ForceIgnoreMaxWeight = true;
            _small.Chest.Inventory.Add(firewood, "", 30);
            int notifications = _start.Scene.GetElement<NotificationSceneManager>(true).Notifications.Count;
            ISettlerAiManager[] mediumResidents = Residents(_medium);
            // Moving to the medium house hands the last two of its residents, in reverse order, to
            // the small house and leaves three homeless. Of the 30 firewood, 20 go into the medium
            // chest and 10 into storage, with one notification added.
            settlement.SetPlayerHouse(_medium);
            Assert.Equal(new[] { gunnar }, Residents(_medium));
            Assert.Equal(mediumResidents.Reverse().Take(2), Residents(_small));
            Assert.Equal(3, Homeless());
            Assert.Equal(20, _medium.Chest.Inventory.GetItemAmount(firewood));
            Assert.Equal(storedFirewood + 10, storages.GetItemAmount(firewood));
            Assert.Equal(notifications + 1, _start.Scene.GetElement<NotificationSceneManager>(true).Notifications.Count);
        }

        [Fact]
        public void TheExpeditionTableAndTheTeleportTargetFollowThePlayerHouse()
        {
            Build(0);
            // The outdoor table starts inactive, as do both houses' player content and teleport
            // targets.
            GameObject outdoorTable = _start.Scene.GetElement<IGuidSceneManager>(true).ResolveGuid("a5d5b1d7-54c8-4c43-b709-5b2a29c93633").GameObject;
            SettlementSceneManager settlement = _start.Scene.GetElement<SettlementSceneManager>(true);
            Assert.False(outdoorTable.activeSelf);
            Assert.False(_small.Data.PlayerHouseContent.activeSelf);
            Assert.False(Teleport(_small) || Teleport(_medium));

            // Once unlocked, the outdoor table shows only while no house is the player's. The
            // player house shows its own content and expedition table and is the one house with an
            // active teleport target.
            settlement.UnlockHouseExpeditionTable();
            Assert.True(outdoorTable.activeSelf);
            settlement.SetPlayerHouse(_small);
            Assert.False(outdoorTable.activeSelf);
            Assert.True(_small.Data.PlayerHouseContent.activeSelf && _small.Data.ExpeditionContent.activeSelf);
            Assert.True(Teleport(_small) && !Teleport(_medium));

            settlement.SetPlayerHouse(_medium);
            Assert.False(_small.Data.PlayerHouseContent.activeSelf || _small.Data.ExpeditionContent.activeSelf);
            Assert.True(_medium.Data.PlayerHouseContent.activeSelf && _medium.Data.ExpeditionContent.activeSelf);
            Assert.True(!Teleport(_small) && Teleport(_medium));
        }

        private void Build(int p_settlers)
        {
            Host.Reset();
            _start = new SettlementStart();
            _start.Build();
            // With arrival off, only the settlers the tests create and those the build adds exist.
            _start.Settlers.AppearingController.Enabled = false;
            _small = (HouseBuildingManager)_start.Houses[0];
            _medium = (HouseBuildingManager)_start.Houses[1];
            CreateSettlers(p_settlers);
        }

        private ISettlerAiManager[] CreateSettlers(int p_amount)
        {
            SettlerSchemeSO scheme = Resources.Load<SettlerSchemeSO>("Settlement/Settlers/Settler_Male");
            ISettlerAiManager[] settlers = Enumerable.Range(0, p_amount).Select(p_i => _start.Settlers.CreateSettler(scheme, true, Vector3.zero, true)).ToArray();
            _start.RunFrames(1);
            return settlers;
        }

        /// <summary>
        /// Only alive settlers with no house are counted.
        /// </summary>
        private int Homeless() => _start.Settlers.AliveSettlers.Count(p_settler => p_settler.House == null);

        private static ISettlerAiManager[] Residents(IHouseBuildingManager p_house) => p_house.SettlersController.Settlers.ToArray();

        private static bool Teleport(HouseBuildingManager p_house) => p_house.Container.GetElement<TeleportTargetObjectManager>(true).IsActive;
    }
}
