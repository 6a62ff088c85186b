/*
 * Executes quest logic nodes against a started settlement and reads the results back from scene
 * managers. Needs returns the six consumption flags in a fixed order: nutrition, meds, hydration,
 * fuel, clothing and housing, which the flag theory relies on. Watchtower and Table find the
 * scene's default building and, by GUID, the outdoor expedition table. One test captures console
 * output to check the error logged for an unknown GUID.
 */
using System;
using System.IO;
using System.Linq;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class LogicNodeTests
    {
        private const string OutdoorExpeditionTable = "a5d5b1d7-54c8-4c43-b709-5b2a29c93633";

        [Fact]
        public void LogicNodesSwitchNeedsAndSicknessAndUnlockTheExpeditionTableAndADeconstruction()
        {
            SettlementStart start = Nodes.Start();
            IConstruction watchtower = Watchtower(start);
            Assert.False(watchtower.TryDeconstruct().IsAvailable);
            Assert.False(Table(start).activeSelf);

            // The nodes are loaded as assets and run on the player in this order.
            foreach (string node in new[] { "DisableFoodAndWater", "DisableSickness", "UnlockExpeditionTable", "UnlockWatchtower" })
            {
                Resources.Load<LogicNode>("Settlement/Quests/" + node).Execute(start.Player);
            }

            // Afterwards only nutrition and hydration are off, at positions 0 and 2.
            Assert.Equal(new[] { false, true, false, true, true, true }, Needs(start));
            Assert.False(start.Scene.GetElement<ISicknessSceneManager>(true).Enabled);
            Assert.True(Table(start).activeSelf);
            Assert.True(watchtower.TryDeconstruct().IsAvailable);
        }

        /// <summary>
        /// Each flag is one bit, 2 to the power of the need's index; for example 8 is bit 3 and
        /// switches fuel.
        /// </summary>
        [Theory]
        [InlineData(1, 0)]
        [InlineData(2, 1)]
        [InlineData(4, 2)]
        [InlineData(8, 3)]
        [InlineData(16, 4)]
        [InlineData(32, 5)]
        public void EachNeedFlagSwitchesItsOwnNeedOffAndOnAgain(int p_flag, int p_need)
        {
            SettlementStart start = Nodes.Start();
            // The flag field is set by reflection. Without _enabled set, the first run switches
            // the need off.
            SettlersNeedsLogicNode node = ScriptableObject.CreateInstance<SettlersNeedsLogicNode>().With("_needsFlag", p_flag);

            node.Execute(start.Player);
            Assert.Equal(Enumerable.Range(0, 6).Select(p_i => p_i != p_need), Needs(start));
            // Setting _enabled to true on the same node turns the need back on, so all six flags
            // are true.
            node.With("_enabled", true).Execute(start.Player);
            Assert.All(Needs(start), Assert.True);
        }

        [Fact]
        public void ThePlayerHousesExpeditionTableIsUnlockedInsteadOfTheOutdoorOne()
        {
            SettlementStart start = Nodes.Start();
            start.Scene.GetElement<SettlementSceneManager>(true).SetPlayerHouse(start.Houses[0]);
            GameObject houseTable = ((HouseBuildingManager)start.Houses[0]).Data.ExpeditionContent;
            Assert.False(houseTable.activeSelf);

            // With a player house set, the node activates the house's table and leaves the outdoor
            // one off.
            ScriptableObject.CreateInstance<UnlockExpeditionTableLogicNode>().Execute(start.Player);

            Assert.True(houseTable.activeSelf);
            Assert.False(Table(start).activeSelf);
        }

        [Fact]
        public void UnlockingAnUnknownGuidLogsAnErrorAndLeavesTheBuildingLocked()
        {
            SettlementStart start = Nodes.Start();
            IConstruction watchtower = Watchtower(start);
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            // Console.Out is swapped for a StringWriter to capture the error. It is restored in
            // finally so that a throwing Execute does not leave later output redirected.
            Console.SetOut(log);
            try
            {
                ScriptableObject.CreateInstance<UnlockDeconstructionLogicNode>().With("_constructionGuid", Guid.NewGuid().ToString()).Execute(start.Player);
            }
            finally
            {
                Console.SetOut(console);
            }

            // A fresh random GUID matches no object, so the error is logged and the watchtower
            // stays locked.
            Assert.Contains("Error: There is no object with guid", log.ToString());
            Assert.False(watchtower.TryDeconstruct().IsAvailable);
        }

        private static IConstruction Watchtower(SettlementStart p_start) =>
            p_start.Constructions.Single(p_construction => p_construction.Implementer is DefaultBuildingManager);

        private static GameObject Table(SettlementStart p_start) =>
            p_start.Scene.GetElement<IGuidSceneManager>(true).ResolveGuid(OutdoorExpeditionTable).GameObject;

        private static bool[] Needs(SettlementStart p_start)
        {
            ISettlersConsumptionSceneManager needs = p_start.Scene.GetElement<ISettlersConsumptionSceneManager>(true);
            return new[] { needs.EnableNutritionNeed, needs.EnableMedsNeed, needs.EnableHydrationNeed, needs.EnableFuelNeed, needs.EnableClothingNeed, needs.EnableHousingNeed };
        }
    }
}
