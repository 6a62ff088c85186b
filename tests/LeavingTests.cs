/*
 * Checks that a settler kept critically unhappy leaves the settlement after a delay. One settler
 * gets a -100 happiness modifier and the other +100. Time is lapsed until the critical day counter
 * reaches three, and the leaving is then timed with further lapses. The test also checks that the
 * leaver loses its house and that exactly one text note and one voice notification are raised.
 */
using ElleLia.VF.Notification.Data;
using ElleLia.VF.Settlement.Logic;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class LeavingTests
    {
        [Fact]
        public void AfterTheCriticalUnhappyDaysASettlerLeavesAfterItsDelayWithOneNotification()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager[] settlers = SettlerScene.Create(start, 2);
            ISettlerAiManager unhappy = settlers[0];
            IHappinessSceneManager happiness = start.Scene.GetElement<IHappinessSceneManager>(true);
            happiness.OnGetSettlerHappinessModifiers += p_settler => p_settler == unhappy ? -100 : 100;
            happiness.ForceHappinessCalculation(false);

            // By this point the counter has reached 3.
            SettlerScene.LapseTo(start, 850 + 2 * 1440);
            Assert.Equal(3, unhappy.Happiness.CriticalHappinessDaysPenalty);
            // After the forced recalculation the settler is still present 160 later, but gone
            // after 400 more.
            happiness.ForceHappinessCalculation(false);
            SettlerScene.Lapse(start, 160);
            Assert.Contains(unhappy, start.Settlers.AliveSettlers);

            SettlerScene.Lapse(start, 400);
            Assert.DoesNotContain(unhappy, start.Settlers.AliveSettlers);
            Assert.Null(unhappy.House);
            Assert.Contains(settlers[1], start.Settlers.AliveSettlers);
            // Assert.Single also shows that no other note was raised.
            Assert.Single(SettlerScene.Notes(start), "A settler has left the settlement.");
            Assert.Equal(1, SettlerScene.Voices(start, VoiceNotificationType.SettlerLeave));
        }
    }
}
