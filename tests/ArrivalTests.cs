using System.Reflection;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class ArrivalTests
    {
        [Fact]
        public void NewSettlersArriveAtTheWaypointEveryIntervalWithANotification()
        {
            SettlementStart start = SettlerScene.Start(true);
            SettlerScene.Lapse(start, 470);
            start.RunFrames(1);
            Assert.Equal(new[] { start.Gunnar }, start.Settlers.AliveSettlers);

            SettlerScene.Lapse(start, 20);
            Assert.Equal("New settlers have arrived.", SettlerScene.Notes(start)[^1]);
            start.RunFrames(1);
            ISettlerAiManager settler = Assert.Single(start.Settlers.AliveSettlers, p_settler => p_settler != start.Gunnar);
            Vector3 waypoint = start.Settlers.Config.SettlerAppearWaypoint.CacheWorldPosition;
            Assert.InRange(Vector3.Distance(waypoint, settler.Container.GameObject.transform.position), 0f, 10f);

            SettlerScene.Lapse(start, 480);
            start.RunFrames(1);
            Assert.Equal(3, start.Settlers.AliveSettlers.Count);
        }

        [Fact]
        public void TheHappinessLevelSetsHowManyArriveModifiersSpeedItUpAndDisablingStopsIt()
        {
            SettlementStart start = SettlerScene.Start(true);
            SettlersAppearingController arrivals = start.Settlers.AppearingController;
            arrivals.OnGetAppearTimeModifier += () => 1f;
            arrivals.RefreshTimeMultiplier();

            foreach ((int happiness, bool enabled, int settlers) in new[] { (90, true, 4), (10, true, 4), (50, false, 4), (50, true, 5) })
            {
                SetSettlementHappiness(start, happiness);
                arrivals.Enabled = enabled;
                SettlerScene.Lapse(start, 250);
                start.RunFrames(1);
                Assert.Equal(settlers, start.Settlers.AliveSettlers.Count);
            }
        }

        private static void SetSettlementHappiness(SettlementStart p_start, int p_value)
        {
            IntSO happiness = p_start.Scene.GetElement<IHappinessSceneManager>(true).Config.SettlementHappiness;
            typeof(IntSO).GetField("_value", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(happiness, p_value);
        }
    }
}
