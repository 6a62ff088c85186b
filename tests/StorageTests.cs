/*
 * Tests the storage scene manager across one or more storages. A built storage takes items into
 * its chest inventory and large resources onto its racks. The manager refuses item types no
 * storage allows and amounts beyond the weight left. A second storage adds space and takes over as
 * the general storage when the first is deconstructed. A deconstructed storage's chest leaves what
 * the others cannot hold in a pouch at the player. Build resets the host and fetches the manager.
 * PlaceStorage places a storage, builds it and runs frames around the build, and Stack makes item
 * stacks in the scene.
 */
using System.Linq;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class StorageTests
    {
        private SettlementStart _start;
        private IStorageSceneManager _storages;

        [Fact]
        public void ABuiltStorageTakesItemsByTypeIntoItsInventoryAndLargeResourcesOnItsRacks()
        {
            Build();
            StorageTypeSO general = Resources.Load<StorageTypeSO>("Settlement/Construction/General_Storage");
            // StorageItemsLookup is keyed by storage type, and the general type points at the
            // storage the start built.
            Assert.Same(_start.Storage, _storages.StorageItemsLookup[general].Storage);

            int bread = _storages.GetItemAmount(Nodes.Item("Bread"));
            Assert.True(_storages.Add(Stack("Bread", 5)));
            Assert.Equal(bread + 5, _start.Storage.Chest.Inventory.GetItemAmount(Nodes.Item("Bread")));
            // Removing 15 after adding 5 leaves bread - 10, so the manager accepts this removal
            // and the start must hold at least 10 bread.
            Assert.True(_storages.Remove(Nodes.Item("Bread"), "", 15));
            Assert.Equal(bread - 10, _storages.GetItemAmount(Nodes.Item("Bread")));

            LargeResourceTypeSO log = Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log");
            int logs = _storages.GetLargeResource(log), space = _storages.GetSpaceFor(log);
            // Filling exactly the reported space succeeds, after which a further add returns false
            // and the total does not change.
            Assert.True(_storages.AddLargeResource(log, space));
            Assert.Equal(logs + space, _start.Storage.GetLargeResourceAmount(log));
            Assert.False(_storages.AddLargeResource(log));
            Assert.Equal(logs + space, _storages.GetLargeResource(log));
        }

        [Fact]
        public void ItemsOfATypeNoStorageAllowsAndWeightBeyondTheLimitAreRefused()
        {
            Build();
            // For a type no storage allows, the space is zero and both the manager and the chest
            // refuse the stack.
            Assert.Equal(0, _storages.GetSpaceFor(Nodes.Item("Coin")));
            Assert.False(_storages.Add(Stack("Coin", 3)));
            Assert.False(_start.Storage.Chest.Inventory.Add(Stack("Coin", 3)));

            int bread = _storages.GetItemAmount(Nodes.Item("Bread"));
            int space = _storages.GetSpaceFor(Nodes.Item("Bread"));
            // Example: with CurrentWeight 120, the expected space is (int)((300 - 120) / 0.5) =
            // 360.
            Assert.Equal((int)((300f - ((InventoryObjectManager)_start.Storage.Chest.Inventory).CurrentWeight) / 0.5f), space);
            // One more than the space is refused outright, not partly added, and exactly the space
            // is accepted.
            Assert.False(_storages.Add(Stack("Bread", space + 1)));
            Assert.True(_storages.Add(Stack("Bread", space)));
            // Filling with bread leaves no space for firewood, so item types share the remaining
            // weight.
            Assert.Equal(0, _storages.GetSpaceFor(Nodes.Item("Firewood")));
            Assert.Equal(bread + space, _storages.GetItemAmount(Nodes.Item("Bread")));
        }

        [Fact]
        public void ASecondStorageAddsWeightAndRacksAndTakesOverWhenTheMainOneIsDeconstructed()
        {
            Build();
            int assigned = 0, bread = _storages.GetItemAmount(Nodes.Item("Bread"));
            // Counts OnStorageAssigned events, which fire only when the main storage changes.
            _storages.OnStorageAssigned += () => assigned++;
            LargeResourceTypeSO log = Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log");
            int firewoodSpace = _storages.GetSpaceFor(Nodes.Item("Firewood")), logSpace = _storages.GetSpaceFor(log);
            IStorage second = PlaceStorage(new Vector3(40f, 0f, 0f));

            // The second storage adds 75 firewood space and 8 log rack places.
            Assert.Equal(firewoodSpace + 75, _storages.GetSpaceFor(Nodes.Item("Firewood")));
            Assert.Equal(logSpace + 8, _storages.GetSpaceFor(log));
            Assert.Same(second, _storages.GetClosestStorage(new Vector3(30f, 0f, 0f)));
            // The start storage is closest to x = 5 and the second, at x = 40, is closest to x =
            // 30.
            Assert.Same(_start.Storage, _storages.GetClosestStorage(new Vector3(5f, 0f, 0f)));
            // For Bread and Coin together, only the nearest storage is returned.
            Assert.Same(second, _storages.GetClosestStoragesForItems(new[] { Stack("Bread", 1), Stack("Coin", 1) }, new Vector3(30f, 0f, 0f)).Single());
            Assert.True(_start.Storage.AddLargeResource(log, logSpace));
            // Once the start storage's racks are full, the second storage is returned for logs
            // even from x = 5.
            Assert.Same(second, _storages.GetClosestStoragesForLargeResources(new[] { log }, new Vector3(5f, 0f, 0f)).Single());
            Assert.True(second.AddLargeResource(log, 8));
            // With both racks full, no storage is returned for logs.
            Assert.Empty(_storages.GetClosestStoragesForLargeResources(new[] { log }, new Vector3(5f, 0f, 0f)));
            Assert.Equal(0, assigned);

            // All logs are removed before the deconstruction below.
            Assert.True(_storages.RemoveLargeResource(log, _storages.GetLargeResource(log)));
            Assert.True(_start.Storage.Construction.TryDeconstruct().IsAvailable);
            // Deconstruction fires exactly one assignment, and the second storage becomes the
            // general storage and holds the moved bread.
            Assert.Equal(1, assigned);
            StorageTypeSO general = Resources.Load<StorageTypeSO>("Settlement/Construction/General_Storage");
            Assert.Same(second, _storages.StorageItemsLookup[general].Storage);
            Assert.Equal(bread, second.Chest.Inventory.GetItemAmount(Nodes.Item("Bread")));
            // Firewood space falls back to what it was before the second storage existed.
            Assert.Equal(firewoodSpace, _storages.GetSpaceFor(Nodes.Item("Firewood")));
        }

        [Fact]
        public void ADeconstructedStoragesChestLeavesWhatTheStorageCannotTakeInAPouch()
        {
            Build();
            IStorage second = PlaceStorage(new Vector3(40f, 0f, 0f));
            int firewood = _storages.GetItemAmount(Nodes.Item("Firewood"));
            Assert.True(second.Chest.Inventory.Add(Stack("Firewood", 140)));
            // The loaded pouch prefab is tagged, so the pouch created by deconstruction can be
            // found with FindWithTag.
            Resources.Load<GameObject>("Framework/Items/Pouch").tag = "Pouch";

            Assert.True(second.Construction.TryDeconstruct().IsAvailable);
            IInventoryObjectManager pouch = GameObject.FindWithTag("Pouch").GetComponent<ObjectInstaller>().ObjectContainer.GetElement<IInventoryObjectManager>(true);
            // The remaining storage fills its firewood space to zero, and the rest of the 140 goes
            // into the pouch. Example: 20 before and 100 stored gives 20 + 140 - 100 = 60 in the
            // pouch.
            int stored = _storages.GetItemAmount(Nodes.Item("Firewood"));
            Assert.Equal(0, _storages.GetSpaceFor(Nodes.Item("Firewood")));
            Assert.True(stored > firewood);
            Assert.Equal(firewood + 140 - stored, pouch.GetItemAmount(Nodes.Item("Firewood")));
            // The pouch appears at the player's position, not at the storage.
            Assert.Equal(_start.Player.GameObject.transform.position, pouch.Container.GameObject.transform.position);
        }

        private void Build()
        {
            Host.Reset();
            _start = new SettlementStart();
            _start.Build();
            _storages = _start.Scene.GetElement<IStorageSceneManager>(true);
        }

        private IStorage PlaceStorage(Vector3 p_position)
        {
            // One frame runs after placing and one after building, so the storage is registered
            // before the caller uses it.
            IConstruction construction = _start.Scene.GetElement<IConstructionSceneManager>(true).Place(Resources.Load<GameObject>("Settlement/Prefabs/Storage"), p_position);
            _start.RunFrames(1);
            construction.Build();
            _start.RunFrames(1);
            return (IStorage)construction.Implementer;
        }

        /// <summary>
        /// Creates a new entity instance of the named item in the scene for each stack.
        /// </summary>
        private ItemStack Stack(string p_name, int p_amount) => new ItemStack(_start.Scene, Nodes.Item(p_name).CreateEntityInstance(_start.Scene), p_amount);
    }
}
