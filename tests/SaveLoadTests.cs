/*
 * Saves a settlement to a temporary JSON file, rebuilds it from that file in a freshly reset host,
 * and compares the two. State flattens clock, timers, name, taxes, storage, settlers, chests,
 * orders and fires into one string, so a single equality check covers the whole round trip. The
 * first test changes many parts of the settlement before saving and also compares a quest's
 * objective text. The second test applies a workshop upgrade through Upgraded, for both the new
 * game and the load. It checks that a gathering hut's queued output, held back by a full chest, is
 * delivered after loading, and that a limit on a scheme from the upgrade is kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Quests.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class SaveLoadTests
    {
        [Fact]
        public void ASavedSettlementLoadsBackIntoAFreshScene()
        {
            string path = Path.Combine(Path.GetTempPath(), "vf-settlement-tests", Guid.NewGuid() + ".json");
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            SettlementSceneManager settlement = start.Scene.GetElement<SettlementSceneManager>(true);
            // Sets the player house, starts the well quest, lets two days pass and renames the
            // settlement. The saved state then includes a house, quest progress and elapsed time.
            settlement.SetPlayerHouse(start.Houses[0]);
            QuestNode quest = Quest(start);
            start.RunDays(2, p_day => { });
            settlement.SettlementName = "Rivenhold";
            Item firewood = Resources.Load<ItemSchemeSO>("Settlement/Items/Firewood").CreateEntityInstance(start.Scene);
            // Stage 1 of the work station gets 2 Firewood as fuel before 90 frames run. Stage 0
            // gets fuel later, so the two fires are saved in different states.
            Fire(start, 1).AddResource(firewood, 2);
            start.RunFrames(90);

            ProductionBuildingManager workshop = Workshop(start);
            ProductionOrderSchemeSO salve = Resources.Load<ProductionOrderSchemeSO>("Settlement/Production/Salve");
            workshop.OrderSchemes[salve].LimitType = ProductionOrderLimitType.Amount;
            workshop.OrderSchemes[salve].LimitAmount = 2;
            // Unemployed is called after each AddSettler, so the workshop and the hut each get a
            // different settler, whoever still has no workplace.
            workshop.SettlersController.AddSettler(Unemployed(start));
            Hut(start).OrdersController.Orders[0].Enabled = true;
            Hut(start).SettlersController.AddSettler(Unemployed(start));
            Fire(start, 0).AddResource(firewood, 2);
            start.Scene.GetElement<IStorageSceneManager>(true).AddLargeResource(Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log"), 2);
            start.RunFrames(20);

            ISettlerAiManager settler = start.Settlers.AliveSettlers[0];
            // Changes sickness, nutrition, a penalty and an attribute of the first settler, and
            // forces a happiness recalculation, so these values differ from their defaults when
            // saved.
            settler.Sickness.State = SicknessState.Sick;
            settler.Needs.Consumption.NutritionConsumed = 0.5f;
            settler.Needs.Consumption.CriticalNutritionDaysPenalty = 1;
            settler.Attributes.AddAttributePoint(settler.Attributes.AttributeLevels.Keys.First(), 2.5f);
            start.Scene.GetElement<IHappinessSceneManager>(true).ForceHappinessCalculation(false);
            start.Houses[1].Chest.Inventory.Add(Resources.Load<ItemSchemeSO>("Settlement/Items/Herbs"), "", 3);
            start.Scene.GetElement<SaveSceneManager>(true).Save(path);
            // The state is captured one frame after saving, and the loaded game also runs one
            // frame before capture, so both are compared at the same point.
            start.RunFrames(1);
            string state = State(start) + quest.GetObjectiveText();

            Host.Reset();
            var loaded = new SettlementStart();
            loaded.Build(path);
            loaded.RunFrames(1);
            File.Delete(path);

            Assert.Equal(state, State(loaded) + Quest(loaded).GetObjectiveText());
            // The line of large resources and chests must start with a positive Log count and end
            // with the 3 Healing Herbs put in the second house's chest.
            Assert.Matches(@"\nLog [1-9]\d*, Healing Herbs 3\n", state);
            Assert.EndsWith("Assign settlers to the Well: 2/2", state);
        }

        [Fact]
        public void AHutsQueueBehindAFullChestAndALimitOnASchemeOfAnOrdersUpgradeLoadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), "vf-settlement-tests", Guid.NewGuid() + ".json");
            // Upgraded(null) starts a new game with the workshop upgrade already built, which
            // makes Salve available only through that upgrade.
            SettlementStart start = Upgraded(null);
            GatheringBuildingManager hut = Hut(start);
            hut.OrdersController.Orders[0].Enabled = hut.OrdersController.Orders[1].Enabled = true;
            // Ten Firewood and eight Logs fill the hut's chest. After 120 frames with Gunnar
            // working, the hut is saved with its output queued behind the full chest.
            hut.Chest.Inventory.Add(Resources.Load<ItemSchemeSO>("Settlement/Items/Firewood"), "", 10);
            hut.LargeResourcesController.Add(Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log"), 8);
            hut.SettlersController.AddSettler(start.Gunnar.Container.GetElement<WorkplaceAiManager>(true));
            Workshop(start).OrderSchemes[Resources.Load<ProductionOrderSchemeSO>("Settlement/Production/Salve")].LimitType = ProductionOrderLimitType.Infinite;
            start.RunFrames(120);
            start.Scene.GetElement<SaveSceneManager>(true).Save(path);

            // Loading goes through the same asset edits and upgrade as the new game, so the
            // workshop's schemes match the saved ones.
            SettlementStart loaded = Upgraded(path);
            File.Delete(path);
            hut = Hut(loaded);
            Assert.True(hut.OrdersController.IsChestFull);
            hut.Chest.Inventory.Remove(Resources.Load<ItemSchemeSO>("Settlement/Items/Firewood"), "", 10);
            hut.LargeResourcesController.Remove(Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log"), 8);
            // Emptying the chest and running one frame delivers the queued output loaded from the
            // save: 2 Herbs and 1 Log.
            loaded.RunFrames(1);
            Assert.Equal(2, hut.Chest.Inventory.GetItemAmount(Resources.Load<ItemSchemeSO>("Settlement/Items/Herbs")));
            Assert.Equal(1, hut.LargeResourcesController.GetAmount(Resources.Load<LargeResourceTypeSO>("Settlement/Items/Log")));
            Assert.Equal(ProductionOrderLimitType.Infinite, Workshop(loaded).OrderSchemes[Resources.Load<ProductionOrderSchemeSO>("Settlement/Production/Salve")].LimitType);
        }

        private static SettlementStart Upgraded(string p_path)
        {
            Host.Reset();
            // Edits shared Resources assets: the upgrade offers Salve, the base config keeps only
            // Firewood, and the blueprint gets a single upgrade stage.
            var orders = ScriptableObject.CreateInstance<ProductionOrdersUpgradeDefinitionSO>().With("_orders", new[] { Resources.Load<ProductionOrderSchemeSO>("Settlement/Production/Salve") });
            Resources.Load<ProductionObjectConfigSO>("Settlement/Construction/ProductionBuildingConfig").With("_orderSchemes", new[] { Resources.Load<ProductionOrderSchemeSO>("Settlement/Production/Firewood") });
            Resources.Load<ConstructionBlueprintSO>("Settlement/Construction/ProductionBuilding").With("_upgrades", new[] { ScriptableObject.CreateInstance<StageElementBlueprintSO>().With("_upgrade", orders) });
            var start = new SettlementStart();
            start.Build(p_path);
            // Builds the first and only upgrade of the workshop right after Build, whether the
            // game is new or loaded.
            Workshop(start).Construction.BuildUpgrade(Workshop(start).Construction.Site.GetUpgradesElements()[0]);
            return start;
        }

        private static string State(SettlementStart p_start)
        {
            var lines = new List<string>();
            ISettlementSceneManager settlement = p_start.Scene.GetElement<ISettlementSceneManager>(true);
            // The appearing timer and the well are captured as the JSON of their save registers,
            // so any saved field that differs shows up in the comparison.
            lines.Add($"minute {p_start.Scene.GetElement<IDateTimeSceneManager>(true).Day.TotalGameMinutes}, timers {Snapshot(p_start.Settlers.AppearingController.AppearTimer.Save)} {Snapshot(p_start.Well.Save)}");
            lines.Add($"{settlement.SettlementName}, player house {settlement.PlayerHouse?.Container.Guid}, taxes {p_start.Scene.GetElement<ITaxesSceneManager>(true).GetTaxes()}");
            IStorageSceneManager storages = p_start.Scene.GetElement<IStorageSceneManager>(true);
            // Only storages with an inventory are included. The item strings are sorted, so the
            // order of the storage lookup does not affect the result.
            lines.Add(string.Join(", ", storages.StorageItemsLookup.Values.Where(p_x => p_x.Inventory != null)
                .SelectMany(p_x => p_x.Inventory.GetAllStacks()).Select(p_x => $"{p_x.Item.Name} {p_x.Amount}").OrderBy(p_x => p_x)));
            // Settlers are ordered by Guid, so the text does not depend on the order of
            // AliveSettlers after loading.
            foreach (ISettlerAiManager settler in p_start.Settlers.AliveSettlers.OrderBy(p_x => p_x.Container.Guid))
            {
                SettlerConsumption needs = settler.Needs.Consumption;
                WorkplaceAiManager work = settler.Container.GetElement<WorkplaceAiManager>();
                lines.Add($"{settler.Container.Guid}: happiness {settler.Happiness.Value} {settler.Happiness.HappinessLevel.Name} {settler.Happiness.CriticalHappinessDaysPenalty}, " +
                          $"{settler.Sickness.State}, needs {needs.FuelConsumed} {needs.NutritionConsumed} {needs.HydrationConsumed} {needs.MedsConsumed} {needs.ClothingConsumed} " +
                          $"{needs.CriticalNutritionDaysPenalty} {settler.Needs.HomelessnessDaysPenalty}, " +
                          $"{string.Join(" ", settler.Attributes.AttributeLevels.Select(p_x => p_x.Key.name + " " + p_x.Value))}, " +
                          $"house {settler.House?.Container.Guid}, work {(work.Workplace as ILogicManager<IObjectContainer>)?.Container.Guid} since {work.BecomingEmployeeMinute}");
            }

            // Large resources come first on this line, followed by the stacks in every house chest
            // and then the workshop chest, in house order.
            lines.Add(string.Join(", ", storages.LargeResourcesDatabase.Elements.Select(p_x => $"{p_x.Name} {storages.GetLargeResource(p_x)}")
                .Concat(p_start.Houses.Select(p_x => p_x.Chest).Append(Workshop(p_start).Chest).SelectMany(p_x => p_x.Inventory.GetAllStacks()).Select(p_x => $"{p_x.Item.Name} {p_x.Amount}"))));
            lines.AddRange(Workshop(p_start).OrdersController.Orders.Select(p_x => $"{p_x.Scheme.name} {p_x.State} {p_x.Progress} {p_x.Limit.LimitType} {p_x.WorkplaceAiManager?.Container.Guid}"));
            lines.AddRange(Hut(p_start).OrdersController.Orders.Select(p_x => $"{p_x.Order.Guid} {p_x.Enabled} {p_x.GatheredPoints}"));
            // One line per work station stage, giving the fuel resource, amount, whether there is
            // fuel, and the fuel value.
            foreach (IWorkStationStageFuelable stage in p_start.WorkStation.Stages)
            {
                WorkStationFuelController fire = stage.FuelController;
                lines.Add($"fire {fire.FuelSlot.Resource?.name} {fire.FuelSlot.Amount} {fire.HasFuel()} {fire.GetFuelValue()}");
            }
            return string.Join("\n", lines);
        }

        private static QuestNode Quest(SettlementStart p_start)
        {
            // Starts the well quest through the quest scene manager. Both games call this, so
            // their objective texts can be compared.
            return p_start.Scene.GetElement<QuestSceneManager>(true).StartNode(Resources.Load<QuestNode>("Settlement/Quests/AssignSettlerToWell"));
        }

        private static ProductionBuildingManager Workshop(SettlementStart p_start)
        {
            // Single throws unless exactly one construction is a ProductionBuildingManager. The
            // gathering hut helper below follows the same rule.
            return p_start.Constructions.Select(p_x => p_x.Implementer).OfType<ProductionBuildingManager>().Single();
        }

        private static GatheringBuildingManager Hut(SettlementStart p_start)
        {
            return p_start.Constructions.Select(p_x => p_x.Implementer).OfType<GatheringBuildingManager>().Single();
        }

        private static WorkplaceAiManager Unemployed(SettlementStart p_start)
        {
            // Returns the first living settler without a workplace. First throws if every settler
            // already has one.
            return p_start.Settlers.AliveSettlers.Select(p_x => p_x.Container.GetElement<WorkplaceAiManager>()).First(p_x => p_x.Workplace == null);
        }

        private static WorkStationFuelController Fire(SettlementStart p_start, int p_stage)
        {
            // Casts the stage to IWorkStationStageFuelable, so it throws if that stage has no fuel
            // controller.
            return ((IWorkStationStageFuelable)p_start.WorkStation.Stages[p_stage]).FuelController;
        }

        /// <summary>
        /// Saves through the given callback into a new register and serializes its values to JSON,
        /// giving text that can be compared across the two games.
        /// </summary>
        private static string Snapshot(Action<ISaveRegisterController> p_save)
        {
            var register = new SaveRegister();
            RegisterController.Save(register, p_save);
            return JsonSerializer.Serialize(register.Values);
        }
    }
}
