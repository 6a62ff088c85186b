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
            Assert.Equal(4, start.Settlers.AliveSettlers.Count);
        }

        [Fact]
        public void TheSettlersHappinessLevelSetsHowManyArriveModifiersSpeedItUpAndDisablingStopsIt()
        {
            SettlementStart start = SettlerScene.Start(true);
            SettlersAppearingController arrivals = start.Settlers.AppearingController;
            arrivals.OnGetAppearTimeModifier += () => 1f;
            arrivals.RefreshTimeMultiplier();
            IHappinessSceneManager happiness = start.Scene.GetElement<IHappinessSceneManager>(true);
            int modifier = 0;
            happiness.OnGetSettlerHappinessModifiers += _ => modifier;

            foreach ((int settlersModifier, bool enabled, int settlers) in new[] { (100, true, 4), (-100, true, 4), (0, false, 4), (0, true, 6) })
            {
                modifier = settlersModifier;
                happiness.ForceHappinessCalculation(false);
                arrivals.Enabled = enabled;
                SettlerScene.Lapse(start, 250);
                start.RunFrames(1);
                Assert.Equal(settlers, start.Settlers.AliveSettlers.Count);
            }
        }
    }
}
