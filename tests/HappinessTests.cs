/*
 * Checks how a settler's happiness value and level respond to housing, work, sickness, needs,
 * crowding and modifier handlers, on scenes built through SettlerScene. Each expected value is
 * written as a sum of terms, so every change shows up as one term that changes. Direct edits to
 * sickness and needs only show after ForceHappinessCalculation. Joining a workplace and creating
 * settlers change the value without it. Day counters are checked by lapsing scene time and then
 * reading the penalties and the notes.
 */
using System.Linq;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class HappinessTests
    {
        [Fact]
        public void HappinessAddsUpHousingSicknessNeedsWorkAndModifiersWithinZeroToHundred()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager settler = SettlerScene.Create(start)[0];
            IHappinessSceneManager happiness = start.Scene.GetElement<IHappinessSceneManager>(true);
            HappinessLevelData[] levels = happiness.Config.HappinessLevels;
            // The fresh settler's sum contains a -5 term; levels[3] is the level for that total of
            // 75.
            Assert.Equal(50 + 5 + 25 - 5, settler.Happiness.Value);
            Assert.Same(levels[3], settler.Happiness.HappinessLevel);

            start.Well.SettlersController.AddSettler(settler.Container.GetElement<WorkplaceAiManager>());
            // Joining the well's workers turns the -5 term into +10, so 75 becomes 90 and the
            // level moves up to levels[4].
            Assert.Equal(50 + 5 + 25 + 10, settler.Happiness.Value);
            Assert.Same(levels[4], settler.Happiness.HappinessLevel);

            // These three edits do not refresh the value by themselves, hence the forced
            // calculation before the assert; the sum 50+5-25+20-40+10 comes to 20.
            settler.Sickness.State = SicknessState.VerySick;
            settler.Needs.Consumption.NutritionConsumed = 0f;
            settler.Needs.Consumption.CriticalNutritionDaysPenalty = 2;
            happiness.ForceHappinessCalculation(false);
            Assert.Equal(50 + 5 - 25 + 20 - 40 + 10, settler.Happiness.Value);

            // A -30 modifier takes the 20 down to -10, yet the assert expects 0, so the value is
            // floored at zero and maps to the lowest level.
            happiness.OnGetSettlerHappinessModifiers += _ => -30;
            happiness.ForceHappinessCalculation(false);
            Assert.Equal(0, settler.Happiness.Value);
            Assert.Same(levels[0], settler.Happiness.HappinessLevel);
        }

        [Fact]
        public void ACrowdedSettlementLowersEveryonesHappiness()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager first = SettlerScene.Create(start)[0];
            int alone = first.Happiness.Value;
            // Eighteen more settlers make nineteen in all, and the first settler's value drops by
            // 10 without a forced calculation.
            SettlerScene.Create(start, 18);
            Assert.Equal(alone - 10, first.Happiness.Value);
        }

        [Fact]
        public void HomelessAndCriticallyUnhappyDaysAreCountedDailyAndReported()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager[] settlers = SettlerScene.Create(start, 5);
            // Of the five settlers, exactly one is left without a house. Its housing term is -10,
            // where a housed settler has +5.
            ISettlerAiManager homeless = Assert.Single(settlers, p_settler => p_settler.House == null);
            Assert.Equal(50 - 10 + 25 - 5, homeless.Happiness.Value);
            IHappinessSceneManager happiness = start.Scene.GetElement<IHappinessSceneManager>(true);
            // The -100 modifier applies only to the homeless settler, so it alone should gather
            // critical unhappiness days.
            happiness.OnGetSettlerHappinessModifiers += p_settler => p_settler == homeless ? -100 : 0;
            happiness.ForceHappinessCalculation(false);

            // By this time the homeless settler's two counters have each reached 2, while every
            // other settler keeps both at 0.
            SettlerScene.LapseTo(start, 850 + 1440);
            Assert.Equal(2, homeless.Needs.HomelessnessDaysPenalty);
            Assert.Equal(2, homeless.Happiness.CriticalHappinessDaysPenalty);
            Assert.All(settlers.Where(p_settler => p_settler != homeless), p_settler =>
                Assert.Equal(0, p_settler.Needs.HomelessnessDaysPenalty + p_settler.Happiness.CriticalHappinessDaysPenalty));
            Assert.Contains("Some settlers are homeless.", SettlerScene.Notes(start));
            Assert.Contains("Some settlers are critically unhappy.", SettlerScene.Notes(start));

            // With the housing need switched off, the homelessness counter is back to 0 by the
            // next lapse.
            start.Scene.GetElement<ISettlersConsumptionSceneManager>(true).EnableHousingNeed = false;
            SettlerScene.LapseTo(start, 850 + 2 * 1440);
            Assert.Equal(0, homeless.Needs.HomelessnessDaysPenalty);
        }
    }
}
