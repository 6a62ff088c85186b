/*
 * Tests the two controllers held by the settlement AI scene manager. One is the conversation
 * controller, which has a fixed number of places; the other is the idle controller, which picks
 * random points on the rings around the configured idle waypoints.
 */
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class SettlementAiTests
    {
        [Fact]
        public void ConversationsTakeTwoSettlersEachAndFreeAPlaceWhenOneLeaves()
        {
            SettlementStart start = SettlerScene.Start();
            IObjectContainer[] settlers = SettlerScene.Create(start, 5).Select(p_settler => p_settler.Container).ToArray();
            SettlementConversationAiController conversations = start.Scene.GetElement<ISettlementAiSceneManager>(true).ConversationController;

            // Of five new settlers, the first four are accepted and the fifth is refused, so four
            // places are available here.
            Assert.Equal(new[] { true, true, true, true, false }, settlers.Select(conversations.AddSettlerToConversation));
            // A settler already in a conversation is refused again rather than taking a second
            // place.
            Assert.False(conversations.AddSettlerToConversation(settlers[0]));
            Assert.True(conversations.RemoveSettlerFromConversation(settlers[0]));
            // Removing twice returns true the first time and false the second, so removal reports
            // whether the settler was actually present.
            Assert.False(conversations.RemoveSettlerFromConversation(settlers[0]));
            // The place freed by settler 0 goes to settler 4, the one refused earlier.
            Assert.True(conversations.AddSettlerToConversation(settlers[4]));
        }

        [Fact]
        public void IdlePointsLieOnTheAreaAroundAnIdleWaypoint()
        {
            SettlementStart start = SettlerScene.Start();
            SettlementIdleAiController idle = start.Scene.GetElement<ISettlementAiSceneManager>(true).IdleController;
            IdleWaypointData[] waypoints = Resources.Load<SettlementAiSceneConfigSO>("Settlement/Configs/SettlementAiSceneConfig").IdleWaypoints;

            // Twenty samples are drawn so that, by chance, every configured waypoint is expected
            // to be hit at least once by the second check below.
            Vector3[] points = Enumerable.Range(0, 20).Select(_ => idle.GetRandomWaypointPositionWithArea()).ToArray();
            // Each point must lie at AreaDistance from some waypoint's cached position, within
            // 0.01, which puts it on a circle around that waypoint rather than inside it.
            Assert.All(points, p_point => Assert.Contains(waypoints,
                p_waypoint => System.Math.Abs(Vector3.Distance(p_waypoint.Waypoint.CacheWorldPosition, p_point) - p_waypoint.AreaDistance) < 0.01f));
            // Each waypoint needs at least one sample within 5 units, which proves the random
            // choice spreads across all waypoints.
            Assert.All(waypoints, p_waypoint => Assert.Contains(points, p_point => Vector3.Distance(p_waypoint.Waypoint.CacheWorldPosition, p_point) < 5f));
        }
    }
}
