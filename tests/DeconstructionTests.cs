using System.Linq;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class DeconstructionTests
    {
        [Fact]
        public void ABuildingWithLogsOnItsRackIsKeptAndOnceEmptyItGoesWithItsChestMovedToStorage()
        {
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            GatheringBuildingManager hut = start.Constructions.Select(p_c => p_c.Implementer).OfType<GatheringBuildingManager>().Single();
            LargeResourceTypeSO log = Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log");
            ItemSchemeSO herbs = Resources.Load<ItemSchemeSO>("Settlement/Items/Herbs");
            hut.LargeResourcesController.Add(log, 1);
            hut.Chest.Inventory.Add(herbs, "", 3);

            var refused = Assert.IsType<UnavailableDeconstructionWithLargeResources>(hut.Construction.TryDeconstruct());
            Assert.Equal(new[] { "Log" }, refused.LargeResources);
            start.RunFrames(1);
            Assert.True(hut.Construction.GameObject != null);

            hut.LargeResourcesController.Remove(log, 1);
            Assert.True(hut.Construction.TryDeconstruct().IsAvailable);
            start.RunFrames(1);
            Assert.True(hut.Construction.GameObject == null);
            Assert.Equal(7, start.Scene.GetElement<IStorageSceneManager>(true).GetItemAmount(herbs));
        }

        [Fact]
        public void ADefaultBuildingStaysLockedUntilTheUnlockNodeRuns()
        {
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            IConstruction tower = start.Constructions.Single(p_construction => p_construction.Implementer is DefaultBuildingManager);

            Assert.IsType<UnavailableDeconstructionByGameProgress>(tower.TryDeconstruct());
            Resources.Load<UnlockDeconstructionLogicNode>("Settlement/Logic/UnlockWatchtowerDeconstruction").Execute(start.Player);
            Assert.True(tower.TryDeconstruct().IsAvailable);
            start.RunFrames(1);
            Assert.True(tower.GameObject == null);
        }
    }
}
