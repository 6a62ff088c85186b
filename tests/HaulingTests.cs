/*
 * Drives the store-workplace-goods hauling chain step by step on a gathering hut. Build resets the
 * host, builds a settlement, spawns workers and assigns them to the hut. It also loads the
 * instruction list from a prefab. The tests schedule those instructions by index, so each stage
 * can be inspected between steps. The assignment condition tells whether a worker holds the
 * hauling job, and QueuedChestOwner reads which building the last queued action targets.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Logic;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class HaulingTests
    {
        private SettlementStart _start;
        private GatheringBuildingManager _hut;
        private List<Instruction> _haul;
        /// <summary>
        /// One condition instance serves every worker, since each check reads the worker from the
        /// Args passed to it.
        /// </summary>
        private readonly ConditionIsAssignToStoreWorkplaceGoods _isAssigned = new ConditionIsAssignToStoreWorkplaceGoods();

        private IStorageSceneManager Storage => _start.Scene.GetElement<IStorageSceneManager>(true);
        private static LargeResourceTypeSO Log => Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log");

        private Args[] Build(int p_workers)
        {
            Host.Reset();
            _start = new SettlementStart();
            _start.Build();
            // Single throws if the built settlement holds zero or several gathering buildings, so
            // the tests need exactly one.
            _hut = _start.Constructions.Select(p_c => p_c.Implementer).OfType<GatheringBuildingManager>().Single();
            _haul = Resources.Load<GameObject>("Settlement/Prefabs/Actions/StoreWorkplaceGoods").GetComponent<Actions>().Instructions;
            // Workers are spread along z by their index at x -14, so no two spawn on the same
            // point.
            var settlers = Enumerable.Range(0, p_workers)
                .Select(p_i => _start.Settlers.CreateSettler(_start.Settlers.SettlersDatabase.Elements[0], false, new Vector3(-14f, 0f, p_i), true)).ToList();
            // One frame runs before assignment so the new settlers are set up before joining the
            // hut.
            _start.RunFrames(1);
            settlers.ForEach(p_s => _hut.SettlersController.AddSettler(p_s.Container.GetElement<WorkplaceAiManager>(true)));
            return settlers.Select(p_s => new Args(p_s.Container.GameObject)).ToArray();
        }

        /// <summary>
        /// Climbs two parents up from the last queued action's reference to reach the building
        /// object, so that action object must sit two levels under the building.
        /// </summary>
        private GameObject QueuedChestOwner(Args p_worker) =>
            p_worker.Self.GetComponent<ElleLia.Core.Architecture.Logic.ObjectInstaller>().GetElement<ISettlerActionsObjectManager>(true)
                .ActionQueue.Last().ActionReference.transform.parent.parent.gameObject;

        [Fact]
        public void AFullChestGetsOneWorkerAssignedWhoCarriesItsGoodsAndLogsToTheClosestStorage()
        {
            Args[] workers = Build(2);
            _hut.OrdersController.Orders[0].Enabled = true;
            _hut.Chest.Inventory.Add(Nodes.Item("Coin"), "", 5);
            _hut.Chest.Inventory.Add(Nodes.Item("Firewood"), "", 9);
            _hut.Chest.Inventory.Add(Nodes.Item("Herbs"), "", 9);
            _hut.LargeResourcesController.Add(Log, 2);
            // The chest is not yet full, so the first step leaves the worker unassigned.
            _haul[0].Schedule(workers[0]);
            Assert.False(_isAssigned.Check(workers[0]));

            // After 180 frames the chest is full. Then only the first of two workers running the
            // first step gets the job.
            _start.RunFrames(180);
            Assert.True(_hut.OrdersController.IsChestFull);
            _haul[0].Schedule(workers[0]);
            _haul[0].Schedule(workers[1]);
            Assert.True(_isAssigned.Check(workers[0]));
            Assert.False(_isAssigned.Check(workers[1]));

            // The second step queues an action at the hut and the third an action at the
            // settlement's storage.
            _haul[1].Schedule(workers[0]);
            Assert.Same(_hut.Container.GameObject, QueuedChestOwner(workers[0]));
            _haul[2].Schedule(workers[0]);
            Assert.Same(_start.Storage.Container.GameObject, QueuedChestOwner(workers[0]));

            // The last step moves the firewood and logs into storage, reaching 29 firewood and 8
            // logs. The 5 coins stay in the hut chest, and the worker is released.
            _haul[3].Schedule(workers[0]);
            Assert.Equal(29, Storage.GetItemAmount(Nodes.Item("Firewood")));
            Assert.Equal(8, Storage.GetLargeResource(Log));
            Assert.Equal(5, _hut.Chest.Inventory.GetItemAmount(Nodes.Item("Coin")));
            Assert.Equal(0, _hut.Chest.Inventory.GetItemAmount(Nodes.Item("Firewood")));
            Assert.False(_isAssigned.Check(workers[0]));
        }

        [Fact]
        public void TheDaysRequestAssignsAWorkerWithoutAFullChestAndTheStorageWithFreeRacksIsChosenForLogs()
        {
            Args[] workers = Build(1);
            // A second storage is placed and built, so two storages compete for the log.
            IConstruction near = _start.Scene.GetElement<IConstructionSceneManager>(true)
                .Place(Resources.Load<GameObject>("Settlement/Prefabs/Storage"), new Vector3(-20f, 0f, 0f));
            _start.RunFrames(1);
            near.Build();
            _hut.LargeResourcesController.Add(Log, 1);
            _haul[0].Schedule(workers[0]);
            Assert.False(_isAssigned.Check(workers[0]));

            // After 1081 frames the worker is assigned even though the chest holds a single log.
            _start.RunFrames(1081);
            _haul[0].Schedule(workers[0]);
            Assert.True(_isAssigned.Check(workers[0]));
            _haul[2].Schedule(workers[0]);
            Assert.Same(near.GameObject, QueuedChestOwner(workers[0]));

            ((IStorage)near.Implementer).AddLargeResource(Log, 8);
            _haul[2].Schedule(workers[0]);
            Assert.Same(_start.Storage.Container.GameObject, QueuedChestOwner(workers[0]));
        }
    }
}
