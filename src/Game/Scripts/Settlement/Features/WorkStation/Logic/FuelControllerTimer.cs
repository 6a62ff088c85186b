/*
 * Counts down a span of whole game minutes and finishes when the day's total minute count reaches
 * a stored finish minute. It can be frozen and resumed so that paused time does not count. The
 * owner calls OnUpdate on each added minute and calls Pause and Unpause as fuel runs out or
 * returns; OnFinish fires when the countdown completes. Progress adds the fraction of the current
 * minute from the day clock so it moves smoothly. Save and CreateAndLoad handle the same seven
 * values in the same order.
 */
using System;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.DateTime.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public class FuelControllerTimer
    {
        /// <summary>
        /// Identifier under which this timer's saved values are registered.
        /// </summary>
        public static string SAVE_REGISTER_ID = "7dd08f05-5405-4293-a912-76a16b281629";

        private readonly IDateTimeSceneManager _dateTimeSceneManager;
        private readonly ulong _minutes;

        /// <summary>
        /// Start and finish are absolute game minutes; while the timer runs, the gap between them
        /// is _minutes.
        /// </summary>
        private ulong _startMinute;
        private ulong _finishMinute;
        
        /// <summary>
        /// Snapshots taken by Pause, so Unpause can rebuild start and finish relative to the new
        /// current minute.
        /// </summary>
        private long _pausedMinutesSinceStart;
        private long _pausedMinutesToFinish;
        
        private bool _isPaused;
        private bool _isDone;

        public ulong FinishMinute => _finishMinute;
        
        public bool IsDone => _isDone;

        /// <summary>
        /// Fraction of the current game minute already elapsed, taken as the day clock's timer over
        /// its threshold.
        /// </summary>
        private float _seconds => _dateTimeSceneManager.Day.MinuteTimer / _dateTimeSceneManager.Day.MinuteThreshold;

        public event Action OnFinish;

        public FuelControllerTimer(
            IDateTimeSceneManager p_dateTimeSceneManager,
            ulong p_minutes,
            ulong p_delay = 0)
        {
            _minutes = p_minutes;
            _dateTimeSceneManager = p_dateTimeSceneManager;
            // A delay pushes the start forward: with current minute 100, delay 5 and length 30,
            // start is 105 and finish is 135.
            _startMinute = _dateTimeSceneManager.Day.TotalGameMinutes + p_delay;
            _finishMinute = _startMinute + p_minutes;
        }

        public void OnUpdate()
        {
            // Paused or finished timers are not checked, so advancing the clock alone never
            // finishes a paused timer.
            if (_isPaused || _isDone)
                return;
            
            if (_dateTimeSceneManager.Day.TotalGameMinutes >= _finishMinute)
            {
                Finish();
            }
        }

        /// <summary>
        /// Public so the owner can complete the timer directly during a time lapse; it does not
        /// check _isDone, so each call raises OnFinish.
        /// </summary>
        public void Finish()
        {
            _isDone = true;
            OnFinish?.Invoke();
        }

        public void Pause(ulong p_pauseMinute)
        {
            // A repeated Pause is ignored, so the first snapshot is kept.
            if (_isPaused)
                return;

            // Example: start 100, finish 130, paused at 110 stores 10 minutes since start and 20
            // to finish.
            _pausedMinutesSinceStart = (long) (p_pauseMinute - _startMinute);
            _pausedMinutesToFinish = (long) (_finishMinute - p_pauseMinute);
            
            _isPaused = true;
        }
        
        public void Unpause()
        {
            if (_isPaused == false)
                return;

            // Shifts the whole interval to now: continuing the example, unpausing at minute 200
            // gives start 190 and finish 220.
            _startMinute = _dateTimeSceneManager.Day.TotalGameMinutes - (ulong) _pausedMinutesSinceStart;
            _finishMinute = _dateTimeSceneManager.Day.TotalGameMinutes + (ulong) _pausedMinutesToFinish;
            
            _isPaused = false;
        }
        
        public ulong GetMinutesLeft()
        {
            // While paused, the remaining time stays frozen at the snapshot.
            if (_isPaused)
                return (ulong) _pausedMinutesToFinish;

            return _finishMinute - _dateTimeSceneManager.Day.TotalGameMinutes;
        }

        public float GetProgress()
        {
            if (_isPaused)
                return (1f - (GetMinutesLeft() / (float)_minutes));
             
            if (_dateTimeSceneManager.Day.TotalGameMinutes <= _startMinute)
                return 0f;
            
            // Adding one minute and subtracting the elapsed fraction moves the bar during a
            // minute: 10 minutes left of 30 with half a minute elapsed gives 1 - 10.5/30 = 0.65.
            return (1f - ((GetMinutesLeft() + 1f - _seconds) / _minutes));
        }

        /// <summary>
        /// The first value is written at element 0 and the rest follow without an index, so this
        /// order must match CreateAndLoad exactly.
        /// </summary>
        public void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(p_elementID: 0, _minutes);
            p_register.SetValue(_finishMinute);
            p_register.SetValue(_pausedMinutesToFinish);
            p_register.SetValue(_pausedMinutesSinceStart);
            p_register.SetValue(_isPaused);
            p_register.SetValue(_isDone);
            p_register.SetValue(_startMinute);
        }

        public static FuelControllerTimer CreateAndLoad(
            ILoadRegisterController p_register,
            WorkStationFuelController p_fuelController,
            IDateTimeSceneManager p_dateTimeSceneManager)
        {
            ulong minutes = p_register.GetValue<ulong>(p_elementID: 0);
            ulong finishMinute = p_register.GetValue<ulong>();
            long pausedMinutesToFinish = p_register.GetValue<long>();
            long pausedMinutesSinceStart = p_register.GetValue<long>();
            bool isPaused = p_register.GetValue<bool>();
            bool isDone = p_register.GetValue<bool>();
            ulong startMinute = p_register.GetValue<ulong>();

            // The constructor computes start and finish from the current clock, and the loaded
            // values then overwrite them.
            FuelControllerTimer controllerTimer = new FuelControllerTimer(p_dateTimeSceneManager, minutes);
            controllerTimer._finishMinute = finishMinute;
            controllerTimer._pausedMinutesToFinish = pausedMinutesToFinish;
            controllerTimer._pausedMinutesSinceStart = pausedMinutesSinceStart;
            controllerTimer._isPaused = isPaused;
            controllerTimer._isDone = isDone;
            controllerTimer._startMinute = startMinute;
            // Registering with the fuel controller hooks OnFinish to remove the timer, and pauses
            // the timer if the controller is paused or not burning.
            p_fuelController.AddTimer(controllerTimer);
            return controllerTimer;
        }
    }
}
