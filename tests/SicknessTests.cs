/*
 * Drives the sickness state of settlers through game time. TickWithNeeds moves the clock to one
 * minute before the next multiple of Interval, then writes the settler's consumption values. It
 * then lapses five minutes, so the clock crosses that boundary with those values in place. The
 * tests cover worsening to death, switching the system off and on, healing, and the case where a
 * very sick settler is spared.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.VF.Notification.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class SicknessTests
    {
        /// <summary>
        /// Length in game minutes of the step TickWithNeeds aligns to.
        /// </summary>
        private const ulong Interval = 720;

        [Fact]
        public void UnmetNeedsMakeASettlerSickThenVerySickThenKillIt()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager settler = start.Gunnar;

            // Each unmet tick worsens the state by one step: first Sick, then VerySick.
            foreach (SicknessState state in new[] { SicknessState.Sick, SicknessState.VerySick })
            {
                TickWithNeeds(start, settler, 0f);
                Assert.Equal(state, settler.Sickness.State);
            }

            // Both worsening ticks play a CitizensGotSick voice line, and the latest notification
            // is the sickness text.
            Assert.Equal(2, SettlerScene.Voices(start, VoiceNotificationType.CitizensGotSick));
            Assert.Equal("Some settlers got sick.", SettlerScene.Notes(start)[^1]);
            // A third unmet tick kills the settler; one frame later it is gone from AliveSettlers
            // and its GameObject is destroyed.
            TickWithNeeds(start, settler, 0f);
            start.RunFrames(1);
            Assert.Empty(start.Settlers.AliveSettlers);
            Assert.True(settler.Container.GameObject == null);
        }

        [Fact]
        public void NothingChangesWhileSwitchedOffAndItResumesWhenSwitchedOn()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager settler = SettlerScene.Create(start)[0];
            ISicknessSceneManager sickness = start.Scene.GetElement<ISicknessSceneManager>(true);

            // While the manager is disabled, an unmet tick leaves the settler Healthy; once it is
            // enabled again, the same tick makes it Sick.
            sickness.Enabled = false;
            TickWithNeeds(start, settler, 0f);
            Assert.Equal(SicknessState.Healthy, settler.Sickness.State);

            sickness.Enabled = true;
            TickWithNeeds(start, settler, 0f);
            Assert.Equal(SicknessState.Sick, settler.Sickness.State);
        }

        [Fact]
        public void MetNeedsNeverWorsenAndHealASettler()
        {
            SettlementStart start = SettlerScene.Start();
            // Seeds Unity's random generator so the healing steps come out the same on every run.
            Random.InitState(13);
            ISettlerAiManager settler = SettlerScene.Create(start)[0];
            settler.Sickness.State = SicknessState.VerySick;

            var states = new List<SicknessState>();
            for (int i = 0; i < 10; i++)
            {
                TickWithNeeds(start, settler, 1f);
                states.Add(settler.Sickness.State);
            }

            Assert.Equal(SicknessState.Healthy, states[^1]);
            // OrderByDescending is stable, so the lists are equal only if the states never rise in
            // SicknessState's enum order over the ten ticks.
            Assert.Equal(states, new List<SicknessState>(states).OrderByDescending(p_state => p_state));
        }

        [Fact]
        public void AVerySickSettlerJustPastTheThresholdIsSparedByTheMitigator()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager settler = SettlerScene.Create(start)[0];
            settler.Sickness.State = SicknessState.VerySick;

            for (int i = 0; i < 10; i++)
            {
                // Food, fuel and water are met, but meds and clothing are zero; after ten such
                // ticks the settler is still alive and still VerySick.
                TickWithNeeds(start, settler, 1f, 0f);
            }

            start.RunFrames(1);
            Assert.Contains(settler, start.Settlers.AliveSettlers);
            Assert.Equal(SicknessState.VerySick, settler.Sickness.State);
        }

        private static void TickWithNeeds(SettlementStart p_start, ISettlerAiManager p_settler, float p_met, float? p_medsAndClothingMet = null)
        {
            ulong now = p_start.Scene.GetElement<ElleLia.VF.DateTime.Logic.DateTimeSceneManager>(true).Day.TotalGameMinutes;
            // Example: at minute 1000, 1000 / 720 = 1, so the target is 2 * 720 - 1 = 1439, and
            // Lapse then moves to 1444. The next call computes 1444 / 720 = 2 and targets 2159. At
            // exactly 1439, the target equals the current minute and time does not move.
            SettlerScene.LapseTo(p_start, (now / Interval + 1) * Interval - 1);
            SettlerConsumption needs = p_settler.Needs.Consumption;
            // Fuel, nutrition and hydration get p_met, and meds and clothing get the override if
            // one is given.
            needs.FuelConsumed = needs.NutritionConsumed = needs.HydrationConsumed = p_met;
            needs.MedsConsumed = needs.ClothingConsumed = p_medsAndClothingMet ?? p_met;
            SettlerScene.Lapse(p_start, 5);
        }
    }
}
