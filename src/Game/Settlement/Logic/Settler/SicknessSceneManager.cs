/*
 * Rolls health changes for settlers on a game-time timer. On each tick, every alive settler gets a
 * value built from a base, a crowding penalty, a random modifier, need modifiers and a last-chance
 * mitigation. At or below the negative threshold the sickness worsens; at or above the positive
 * threshold it improves. A settler who worsens from the worst state has its game object destroyed.
 * The timer is one-shot and is recreated after each tick, including ticks skipped while disabled.
 */
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Notification.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class SicknessSceneManager : LogicManager<ISceneContainer>, ISicknessSceneManager
    {
        /// <summary>
        /// While false, ticks still reschedule the timer but no settler is rolled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        private readonly SicknessSceneConfigSO _config;

        private ISettlersSceneManager _settlersManager;
        private INotificationSceneManager _notificationsManager;
        private IDateTimeSceneManager _dateTimeManager;
        
        private Timer _timer;

        public SicknessSceneManager(ISceneContainer p_container, SicknessSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public void InitializeElement()
        {
            _settlersManager = Container.GetElement<ISettlersSceneManager>();
            _dateTimeManager = Container.GetElement<IDateTimeSceneManager>();
            _notificationsManager = Container.GetElement<INotificationSceneManager>();
            CreateTimer();
        }
        
        public void DisposeElement()
        {
            // Clears every pending timer published by this manager so no tick fires after
            // disposal.
            _dateTimeManager.ClearPublisherTimers(this, false);
        }


        /// <summary>
        /// Clears earlier timers first, so at most one timer from this manager is pending. The
        /// config interval is converted to minutes for the date-time manager.
        /// </summary>
        private void CreateTimer()
        {
            _dateTimeManager.ClearPublisherTimers(this, false);
            _timer = _dateTimeManager.CreateTimer(_config.HealthChangeInterval.TotalMinutes, this);
            _timer.OnComplete += TimerHandler;
        }

        private void TimerHandler()
        {
            // Rescheduling while disabled lets the checks resume on their own once Enabled is set
            // again.
            if (!Enabled)
            {
                CreateTimer();
                return;
            }
            
            // The count is taken once before the loop, so every settler in this tick gets the same
            // crowding penalty. The loop iterates a ToList snapshot rather than the live
            // collection.
            int aliveSettlers = _settlersManager.AliveSettlers.Count;
            bool anySick = false;
            foreach (var settler in _settlersManager.AliveSettlers.ToList())
            {
                if (settler.Flags.HasFlag(SettlerFlags.IGNORE_SICKNESS))
                {
                    continue;
                }
                float randomModifier = Utility.MathUtils.GetWithinRange(_config.HealthRandomModifier);

                // Example: base 2, crowding penalty 1, random 0.5 and needs -3 give -1.5.
                // Mitigation is then added only if -1.5 is at or below the negative threshold and
                // the state cannot get worse.
                float healthChangeValue = _config.HealthChangeBase;
                healthChangeValue -= _config.SettlersCountHealthPenalty.Evaluate(aliveSettlers);
                healthChangeValue += randomModifier;
                healthChangeValue += SumNeedsModifiersForSettler(settler);
                SicknessState previousSicknessState = settler.Sickness.State;
                healthChangeValue += SumMitigationValue(previousSicknessState, healthChangeValue);
                // Both thresholds are inclusive. A value strictly between them leaves the state
                // unchanged.
                if (healthChangeValue <= _config.NegativeHealthChangeTreshold)
                {
                    // Worsen the sickness
                    SicknessState newState = GetWorseSicknessState(previousSicknessState);
                    // Worsening from VerySick returns the same state, and that settler's game
                    // object is destroyed. The state is still written and the settler still counts
                    // as sick for the notification.
                    if (newState == previousSicknessState)
                    {
                        Object.Destroy(settler.Container.GameObject);
                    }
                    settler.Sickness.State = newState;
                    anySick = true;
                } else if (healthChangeValue >= _config.PositiveHealthChangeTreshold)
                {
                    // Improve the sickness
                    SicknessState newState = GetBetterSicknessState(previousSicknessState);
                    settler.Sickness.State = newState;
                } 

                if(_config.DebugLog)
                {
                    DebugLog(settler, healthChangeValue, randomModifier, aliveSettlers, previousSicknessState);
                }
            }
            
            // One notification and voice line are issued per tick, however many settlers worsened.
            if (anySick)
            {
                _notificationsManager.Print(
                        new DefaultNotification(_config.SickPeopleNotification.GetLocalizedString(),
                                                _config.SickPeopleNotificationIcon));
                _notificationsManager.Say(VoiceNotificationType.CitizensGotSick);
            }
            CreateTimer();
        }

        /// <summary>
        /// For each need, consumption of at least 1 adds the y modifier and anything lower adds x.
        /// For example, fuel 0.8 uses FuelNeedModifiers.x. Having a house adds
        /// HouseNeedModifiers.y, and having none adds x.
        /// </summary>
        private float SumNeedsModifiersForSettler(ISettlerAiManager p_settler)
        {
            float result = 0;
            SettlerConsumption settlerConsumption = p_settler.Needs.Consumption;
            result += settlerConsumption.FuelConsumed >= 1
                      ? _config.FuelNeedModifiers.y
                      : _config.FuelNeedModifiers.x;

            result += settlerConsumption.NutritionConsumed >= 1
                      ? _config.NutritionNeedModifiers.y
                      : _config.NutritionNeedModifiers.x;

            result += settlerConsumption.HydrationConsumed >= 1
                      ? _config.HydrationNeedModifiers.y
                      : _config.HydrationNeedModifiers.x;

            result += settlerConsumption.MedsConsumed >= 1
                      ? _config.MedsNeedModifiers.y
                      : _config.MedsNeedModifiers.x;

            result += settlerConsumption.ClothingConsumed >= 1
                      ? _config.ClothingNeedModifiers.y
                      : _config.ClothingNeedModifiers.x;

            result += p_settler.House != null ? _config.HouseNeedModifiers.y : _config.HouseNeedModifiers.x;
            return result;
        }

        /// <summary>
        /// Returns HealthMitigatorValue only when the change is already at or below the negative
        /// threshold and the state cannot worsen. It gives a settler facing destruction a last
        /// chance; otherwise it returns 0.
        /// </summary>
        private float SumMitigationValue(SicknessState p_sicknessState, float p_healthChangeValue)
        {
            if (p_healthChangeValue <= _config.NegativeHealthChangeTreshold &&
                GetWorseSicknessState(p_sicknessState) == p_sicknessState)
            {
                return _config.HealthMitigatorValue;
            }
            return 0;
        }
        /// <summary>
        /// Steps one level toward Healthy, staying at Healthy; any unlisted state maps to Healthy.
        /// </summary>
        private SicknessState GetBetterSicknessState(SicknessState p_state) => p_state switch
        {
                SicknessState.Healthy => SicknessState.Healthy,
                SicknessState.Sick => SicknessState.Healthy,
                SicknessState.VerySick => SicknessState.Sick,
                _ => SicknessState.Healthy
        };

        /// <summary>
        /// Steps one level toward VerySick, staying at VerySick; any unlisted state maps to
        /// VerySick. Returning the same state is what marks a settler for destruction.
        /// </summary>
        private SicknessState GetWorseSicknessState(SicknessState p_state) => p_state switch
        {
                SicknessState.Healthy => SicknessState.Sick,
                SicknessState.Sick => SicknessState.VerySick,
                SicknessState.VerySick => SicknessState.VerySick,
                _ => SicknessState.VerySick
        };

        /// <summary>
        /// Called after the state is written, so it logs previous and new state together with the
        /// base, random, crowding and per-need terms.
        /// </summary>
        private void DebugLog(ISettlerAiManager p_settler,
                              float p_healthChangeValue,
                              float p_randomModifier,
                              int p_settlersCount,
                              SicknessState p_previousSicknessState)
        {
            SettlerConsumption settlerConsumption = p_settler.Needs.Consumption;
            Debug.Log("Settler: Sickness "
                      + p_healthChangeValue
                      + " (Negative: " + _config.NegativeHealthChangeTreshold
                      + ", Positive: "+_config.PositiveHealthChangeTreshold + ") / "
                      + p_previousSicknessState +" -> "
                      + p_settler.Sickness.State + "\n"
                      + _config.HealthChangeBase + "\n"
                      + p_randomModifier + "\n"
                      + "-" + _config.SettlersCountHealthPenalty.Evaluate(p_settlersCount) + "\n"
                      + settlerConsumption.FuelConsumed + " / " + (settlerConsumption.FuelConsumed >= 1
                                    ? _config.FuelNeedModifiers.y
                                    : _config.FuelNeedModifiers.x) +"\n"
                      + settlerConsumption.NutritionConsumed + " / " + (settlerConsumption.NutritionConsumed >= 1
                                    ? _config.NutritionNeedModifiers.y
                                    : _config.NutritionNeedModifiers.x) +"\n"
                      + settlerConsumption.HydrationConsumed + " / " + (settlerConsumption.HydrationConsumed >= 1
                                    ? _config.HydrationNeedModifiers.y
                                    : _config.HydrationNeedModifiers.x) +"\n"
                      + settlerConsumption.MedsConsumed + " / " + (settlerConsumption.MedsConsumed >= 1
                                    ? _config.MedsNeedModifiers.y
                                    : _config.MedsNeedModifiers.x) +"\n"
                      + settlerConsumption.ClothingConsumed + " / " + (settlerConsumption.ClothingConsumed >= 1
                                    ? _config.ClothingNeedModifiers.y
                                    : _config.ClothingNeedModifiers.x) +"\n");
        }
    }
}
