/*
 * Advances a scene-wide game clock from frame time. It turns elapsed real seconds into whole game
 * minutes and pushes them to the day model and to registered countdown timers. Ticking stops while
 * the project time mode is Halt. Time lapses jump ahead in larger chunks, with events before and
 * after the jump. The clock's total minutes and leftover seconds are saved and loaded through the
 * scene save manager, which is subscribed at initialize.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.Core.Time.Data;
using ElleLia.Core.Time.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Save.Logic;

namespace ElleLia.VF.DateTime.Logic
{
    public class DateTimeSceneManager : LogicManager<ISceneContainer>, IDateTimeSceneManager, IInitializeElement, ITickElement
    {
        public event Action OnBeforeTimeLapse;
        public event Action<ulong> OnTimeLapse;

        /// <summary>
        /// Active countdown timers. A timer is removed when it finishes or when its publisher's
        /// timers are cleared.
        /// </summary>
        private readonly List<Timer> _timers = new List<Timer>();
        private ITimeProjectManager _timeProjectManager;

        public Day Day { get; }
        public DateTimeSceneConfigSO Config { get; }

        public DateTimeSceneManager(ISceneContainer p_container, DateTimeSceneConfigSO p_config) : base(p_container)
        {
            Config = p_config;
            // The starting minute of day comes from the config; for example, 06:30 gives 6 * 60 +
            // 30 = 390.
            Day = new Day(p_config.SecondsPerMinute, p_config.StartingTime.Hour * 60 + p_config.StartingTime.Minute);
        }

        public void InitializeElement()
        {
            // Both the project time manager and the save manager are optional. Without the first
            // the clock never halts, and without the second its state is not saved.
            _timeProjectManager = Container.Project?.GetElement<ITimeProjectManager>();
            Container.GetElement<ISaveSceneManager>()?.SubscribeRegister(Config.SaveReference, Save, Load);
        }

        public void TickElement()
        {
            if (_timeProjectManager != null && _timeProjectManager.Mode == TimeMode.Halt)
            {
                return;
            }

            // Leftover seconds build up across frames until at least one game minute has passed.
            Day.MinuteTimer += UnityEngine.Time.deltaTime;
            if (Day.MinuteTimer < Day.MinuteThreshold)
            {
                return;
            }

            // Several minutes can pass in one frame. For example, with a threshold of 1 and a
            // timer of 2.7, 2 minutes are applied and 0.7 is kept.
            ulong minutes = (ulong)(Day.MinuteTimer / Day.MinuteThreshold);
            Day.MinuteTimer -= minutes * Day.MinuteThreshold;
            AddMinutes(minutes, false);
        }

        /// <summary>
        /// Listeners hear the before event, then timers advance chunk by chunk, then the after
        /// event receives the minutes jumped.
        /// </summary>
        public void TimeLapse(ulong p_minutes)
        {
            OnBeforeTimeLapse?.Invoke();
            AddMinutes(p_minutes, true);
            OnTimeLapse?.Invoke(p_minutes);
        }

        #region ------------ TIMERS ------------ //

        public Timer CreateTimer(ulong p_durationMinutes, object publisher)
        {
            Timer timer = new Timer(p_durationMinutes, publisher);
            _timers.Add(timer);
            return timer;
        }

        public Timer CreateTimer(ulong p_finishMinute, object publisher, Action p_onComplete)
        {
            // Converts an absolute finish minute into a remaining duration, and a finish minute
            // already reached gives zero. For example, a finish of 500 at a total of 450 gives 50.
            Timer timer = CreateTimer(p_finishMinute > Day.TotalGameMinutes ? p_finishMinute - Day.TotalGameMinutes : 0, publisher);
            timer.OnComplete += p_onComplete;
            return timer;
        }

        public void ClearPublisherTimers(object p_publisher, bool p_complete = false)
        {
            // Matching timers are collected before removal so they can be completed afterwards,
            // outside the list they were removed from.
            List<Timer> cleared = _timers.FindAll(p_x => p_x.Publisher == p_publisher);
            _timers.RemoveAll(p_x => p_x.Publisher == p_publisher);

            if (!p_complete)
            {
                return;
            }

            foreach (Timer timer in cleared)
            {
                timer.Complete();
            }
        }

        #endregion

        public bool CompareCurrentTime(float p_fromMinute, float p_toMinute)
        {
            float now = Day.MinuteOfDay;
            // The window's start is inclusive and its end exclusive. A start after the end wraps
            // past midnight; for example, 1320 to 360 matches 23:00 and 03:00 but not 12:00.
            return p_fromMinute <= p_toMinute
                ? now >= p_fromMinute && now < p_toMinute
                : now >= p_fromMinute || now < p_toMinute;
        }

        private void Save(ISaveRegisterController p_register)
        {
            // Slot order must match Load: slot 0 holds total minutes and slot 1 holds leftover
            // seconds.
            p_register.SetValue(0, Day.TotalGameMinutes);
            p_register.SetValue(1, Day.MinuteTimer);
        }

        private void Load(ILoadRegisterController p_register)
        {
            Day.TotalGameMinutes = p_register.GetValue<ulong>(0);
            Day.MinuteTimer = p_register.GetValue<float>(1);
        }

        private void AddMinutes(ulong p_minutes, bool p_timeLapse)
        {
            while (p_minutes > 0)
            {
                // Steps never cross the end of the current day, so the day-end event fires at each
                // boundary. For example, adding 30 with 10 minutes left in the day runs a step of
                // 10, raises day end, and then continues.
                ulong minutesToDayEnd = (ulong)(Day.MINUTES_PER_DAY - Day.MinuteOfDay);
                ulong step = Math.Min(p_minutes, minutesToDayEnd);
                if (!p_timeLapse)
                {
                    // Normal ticks cap each step at 255 so the count fits the byte passed to the
                    // minutes-added event. Time lapses skip both that event and the cap.
                    step = Math.Min(step, byte.MaxValue);
                }

                Day.TotalGameMinutes += step;
                p_minutes -= step;

                if (!p_timeLapse)
                {
                    Day.RaiseMinutesAdded((byte)step);
                }

                UpdateTimers(step);

                // Day end fires only when a step reaches the day boundary exactly.
                if (step == minutesToDayEnd)
                {
                    Day.RaiseDayEnd();
                }
            }
        }

        private void UpdateTimers(ulong p_minutes)
        {
            // Iterates a copy and rechecks membership because a completion callback may create or
            // clear timers. Each remaining timer advances by the step and is removed and completed
            // once its AddMinutes reports it finished.
            foreach (Timer timer in _timers.ToArray())
            {
                if (_timers.Contains(timer) && timer.AddMinutes(p_minutes))
                {
                    _timers.Remove(timer);
                    timer.Complete();
                }
            }
        }
    }
}
