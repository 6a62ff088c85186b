/*
 * Burns fuel from a single slot one unit at a time and converts each unit into a span of game
 * minutes scaled by a burn-time multiplier. It stores the absolute minute at which the current
 * unit runs out. A clock timer registered with the date-time manager calls Refuel at that minute,
 * so burning chains unit by unit until the slot is empty. It also owns a list of
 * FuelControllerTimer objects: it pauses them while the fire is out or the controller is paused,
 * and resumes them when burning resumes. A time lapse skips the per-minute path and is settled in
 * one step in TimeLapseHandler.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationFuelController
    {
        public static string SAVE_REGISTER_ID = "28eee4b1-1f33-4cea-8bb5-632d49afd8f2";
        
        private readonly WorkStationFuelResourceDatabaseSO _fuelResourceDatabase;
        private readonly IDateTimeSceneManager _dateTimeSceneManager;
        /// <summary>
        /// Scales each resource's BurnMinutes; results are rounded to whole minutes.
        /// </summary>
        private readonly float _burnTimeMultiplier;
        /// <summary>
        /// When false, a time lapse stops burning at the latest timer finish, so fuel is not spent
        /// once no work is pending.
        /// </summary>
        private readonly bool _alwaysBurnFuel;

        /// <summary>
        /// Burn minutes left on the current unit, frozen while paused.
        /// </summary>
        private ulong _pausedMinutes;
        /// <summary>
        /// Absolute game minute at which the current unit runs out and Refuel runs.
        /// </summary>
        private ulong _extinguishmentMinute;
        /// <summary>
        /// Length of one unit's burn; it is the denominator in GetFuelValue.
        /// </summary>
        private ulong _burnResourceMinutes;
        
        private readonly List<FuelControllerTimer> _timers = new List<FuelControllerTimer>(32);

        private WorkStationFuelSlot _fuelSlot;
        
        private bool _isWorking;
        private bool _isPaused;
        private ulong _pauseMinute;

        private ulong _currentMinute => _dateTimeSceneManager.Day.TotalGameMinutes;
        /// <summary>
        /// Elapsed fraction of the current minute, computed the same way as in FuelControllerTimer.
        /// </summary>
        private float _seconds => _dateTimeSceneManager.Day.MinuteTimer / _dateTimeSceneManager.Day.MinuteThreshold;

        public WorkStationFuelResourceDatabaseSO ResourceDatabase => _fuelResourceDatabase;
        
        public WorkStationFuelSlot FuelSlot => _fuelSlot;
        
        public event Action<WorkStationFuelController> OnFueled;
        public event Action<WorkStationFuelController> OnFuelAdded;
        public event Action<WorkStationFuelController> OnEmptyFuel;
        public event Action<WorkStationFuelController> OnExtinguished;
        
        public WorkStationFuelController(
            WorkStationFuelResourceDatabaseSO p_fuelResourceDatabase,
            IDateTimeSceneManager p_dateTimeSceneManager,
            float p_burnTimeMultiplier,
            bool p_alwaysBurnFuel)
        {
            _fuelResourceDatabase = p_fuelResourceDatabase;
            _dateTimeSceneManager = p_dateTimeSceneManager;
            _burnTimeMultiplier = p_burnTimeMultiplier;
            _alwaysBurnFuel = p_alwaysBurnFuel;
            // OnDisposed removes these three subscriptions, so no callback reaches a disposed
            // controller.
            _dateTimeSceneManager.OnBeforeTimeLapse += BeforeTimelapse;
            _dateTimeSceneManager.OnTimeLapse += TimeLapseHandler;
            _dateTimeSceneManager.Day.OnMinutesAdded += OnMinutesAdd;
            _fuelSlot = new WorkStationFuelSlot();
            // The slot emptying is re-raised as this controller's OnEmptyFuel.
            _fuelSlot.OnEmptied += () => OnEmptyFuel?.Invoke(this);
        }

        public void OnDisposed()
        {
            _dateTimeSceneManager.OnBeforeTimeLapse -= BeforeTimelapse;
            _dateTimeSceneManager.OnTimeLapse -= TimeLapseHandler;
            _dateTimeSceneManager.Day.OnMinutesAdded -= OnMinutesAdd;
            // Also drops any pending Refuel timer registered with this controller as publisher.
            _dateTimeSceneManager.ClearPublisherTimers(this);
        }

        private void OnMinutesAdd(byte p_minutes)
        {
            // Iterates backwards because finishing a timer removes it from _timers through its
            // OnFinish handler.
            for (int i = _timers.Count - 1; i >= 0; i--)
            {
                _timers[i].OnUpdate();
            }
        }

        public float GetFuelValue()
        {
            if (_isPaused && _isWorking)
            {
                // A zero-length unit yields 0, so the division below never divides by zero.
                if (_burnResourceMinutes == 0)
                    return 0;
                
                // Paused gauge is the frozen remainder over one unit's length: 15 of 60 minutes
                // left gives 0.25.
                return ((float) _pausedMinutes / (float) _burnResourceMinutes);
            }

            if (_isWorking)
            {
                // Subtracting one minute and adding the elapsed fraction makes the gauge fall
                // smoothly: extinguishment 160, current 130, half elapsed, unit 60 gives (160 -
                // 129.5)/60 ≈ 0.508.
                return ((((float) _extinguishmentMinute) - (((float) _currentMinute) - 1f + _seconds)) / (
                    (float) _burnResourceMinutes));
            }

            return 0;
        }

        public void Pause()
        {
            if (_isPaused)
                return;

            if (_isWorking)
            {
                // Keeps the remaining minutes and cancels the scheduled Refuel, so no fuel is
                // consumed while paused.
                _pausedMinutes = _extinguishmentMinute - _currentMinute;
                _dateTimeSceneManager.ClearPublisherTimers(this);
            }

            // Timers are paused even when nothing burns; Pause ignores timers that are already
            // paused.
            PauseTimers(_currentMinute);
            _isPaused = true;
        }

        public void Unpause()
        {
            if (!_isPaused)
                return;

            if (_isWorking)
            {
                // Reschedules extinguishment relative to now, so paused time is not counted.
                _extinguishmentMinute = _currentMinute + _pausedMinutes;
                _dateTimeSceneManager.CreateTimer(_extinguishmentMinute, this, Refuel);
                // Timers resume only while fuel burns; if the fire is out they stay paused.
                UnpauseTimers();
            }

            _isPaused = false;
        }

        private void BeforeTimelapse()
        {
            // Detaches the per-minute handler and cancels Refuel, so TimeLapseHandler alone
            // settles the skipped minutes.
            _dateTimeSceneManager.Day.OnMinutesAdded -= OnMinutesAdd;
            _dateTimeSceneManager.ClearPublisherTimers(this);
        }

        private void TimeLapseHandler(ulong p_minutes)
        {
            // Removing before adding leaves exactly one subscription, whether or not
            // BeforeTimelapse ran.
            _dateTimeSceneManager.Day.OnMinutesAdded -= OnMinutesAdd;
            _dateTimeSceneManager.Day.OnMinutesAdded += OnMinutesAdd;

            if (_isWorking == false || _isPaused)
                return;

            // Extinguishment from before the lapse; fuel used during the lapse is measured from
            // it.
            ulong lastExtinguishmentMinute = _extinguishmentMinute;
            ulong burnMinutes =
                ((ulong) UnityEngine.Mathf.Round((_fuelSlot.Resource?.BurnMinutes ?? 0) * _burnTimeMultiplier));
            // Latest minute the units left in the slot could reach; the unit already burning was
            // consumed earlier. Example: 1000 + 60 × 3 = 1180, then capped at the current minute.
            ulong extinguishment = _extinguishmentMinute + burnMinutes * ((ulong) _fuelSlot.Amount);
            _extinguishmentMinute = Math.Min(_currentMinute, extinguishment);
            
            if (!_alwaysBurnFuel)
            {
                // Starts from the minute the lapse began, so with no later timer the burn stops
                // there.
                ulong maxTimerFinishMinute = _currentMinute - p_minutes;
                foreach (FuelControllerTimer timer in _timers)
                {
                    maxTimerFinishMinute = Math.Max(maxTimerFinishMinute, timer.FinishMinute);
                }
                
                _extinguishmentMinute = Math.Min(_extinguishmentMinute, maxTimerFinishMinute);
            }
            
            for (int i = _timers.Count - 1; i >= 0; i--)
            {
                // Timers finishing at or before the new extinguishment complete now; the loop runs
                // backwards because Finish removes them.
                if (_timers[i].FinishMinute <= _extinguishmentMinute)
                {
                    _timers[i].Finish();
                }
            }

            // With always-burn off and no timers left, burning is frozen instead of continuing.
            if (_alwaysBurnFuel == false && _timers.Count == 0)
            {
                _isPaused = true;
            }

            // Each started unit is charged: extinguishment moving from 1000 to 1150 with unit 60
            // charges ceil(150/60) = 3 units.
            int leftFuel = CalculateLeftFuel(lastExtinguishmentMinute);
            // Minute at which the last charged unit would end. Continuing with 4 units, 1000 + 60
            // × 3 = 1180 is past 1150, so 30 minutes of a partly burned unit remain.
            ulong burningExtinguishment = lastExtinguishmentMinute + burnMinutes * ((ulong) (_fuelSlot.Amount - leftFuel));
            if (burningExtinguishment > _extinguishmentMinute)
            {
                _fuelSlot.SetResource(_fuelSlot.Resource, leftFuel);
                // The partial remainder becomes the time left, counted from now; Refuel is
                // scheduled only if burning is not frozen.
                _pausedMinutes = burningExtinguishment - _extinguishmentMinute;
                _extinguishmentMinute = _currentMinute + _pausedMinutes;
                if (_isPaused == false)
                    _dateTimeSceneManager.CreateTimer(_extinguishmentMinute, this, Refuel);
                return;
            }

            // No partial unit remains; if units are left, the next one is consumed immediately.
            if (leftFuel > 0)
            {
                _fuelSlot.SetResource(_fuelSlot.Resource, leftFuel);
                _dateTimeSceneManager.ClearPublisherTimers(this);
                Refuel();
                return;
            }
            
            // Fuel ran out during the lapse, so timers freeze at the extinguishment minute and the
            // fire goes out.
            _fuelSlot.Clear();
            PauseTimers(_extinguishmentMinute);
            _dateTimeSceneManager.ClearPublisherTimers(this);
            _isWorking = false;
            OnExtinguished?.Invoke(this);
        }

        private int CalculateLeftFuel(ulong p_extinguishmentMinute)
        {
            // Minutes burned since the given extinguishment; zero if extinguishment did not move
            // later.
            ulong minutesWorked = _extinguishmentMinute - Math.Min(p_extinguishmentMinute, _extinguishmentMinute);
            ulong burnMinutes =
                ((ulong) UnityEngine.Mathf.Round((_fuelSlot.Resource?.BurnMinutes ?? 0) * _burnTimeMultiplier));
            // Ceiling division, so each started unit counts as burned.
            int burnedCount = UnityEngine.Mathf.CeilToInt(1f * minutesWorked / burnMinutes);
            return Math.Max(0, _fuelSlot.Amount - burnedCount);
        }
        
        #region Timers
        
        /// <summary>
        /// New timers start paused while the fire is out or the controller is paused, so they count
        /// down only while fuel burns.
        /// </summary>
        public FuelControllerTimer CreateTimer(
            ulong p_minutes,
            ulong p_delay = 0)
        {
            FuelControllerTimer timer = new FuelControllerTimer(_dateTimeSceneManager, p_minutes, p_delay);
            // The lambda captures this timer, so finishing it removes exactly it from the list.
            timer.OnFinish += () => _timers.Remove(timer);
            _timers.Add(timer);

            if (_isPaused || !_isWorking)
                timer.Pause(_currentMinute);
            
            return timer;
        }

        public void AddTimer(FuelControllerTimer p_timer)
        {
            p_timer.OnFinish += () => _timers.Remove(p_timer);
            _timers.Add(p_timer);

            if (_isPaused || !_isWorking)
                p_timer.Pause(_currentMinute);
        }

        private void PauseTimers(ulong p_pauseMinute)
        {
            foreach (FuelControllerTimer timer in _timers)
            {
                timer.Pause(p_pauseMinute);
            }
        }

        private void UnpauseTimers()
        {
            foreach (FuelControllerTimer timer in _timers)
            {
                timer.Unpause();
            }
        }

        #endregion

        #region Fuel
        
        public void AddResource(Item p_item, int p_amount = 1)
        {
            WorkStationFuelResourceSO fuelResource = GetFuelResource(p_item);
            // Items with no matching entry in the fuel database are ignored.
            if (fuelResource == null)
                return;

            AddResource(fuelResource, p_amount);
        }

        public void AddResource(WorkStationFuelResourceSO p_resource, int p_amount = 1)
        {
            if (!CheckResource(p_resource))
                return;

            // The slot holds one resource kind; a different kind is refused while fuel remains.
            if (_fuelSlot.IsEmpty == false && _fuelSlot.Resource.ItemScheme != p_resource.ItemScheme)
                return;

            // Amounts add together; when the station is idle, Refuel consumes one unit at once to
            // light the fire.
            _fuelSlot.SetResource(p_resource, _fuelSlot.Amount + p_amount);
            if (_isWorking == false)
            {
                Refuel();    
            }
            
            OnFuelAdded?.Invoke(this);
        }
        
        /// <summary>
        /// When paused, fuel counts only if the fire is burning with minutes left; when running,
        /// the current minute is compared with extinguishment.
        /// </summary>
        public bool HasFuel() => _isPaused ? _isWorking && _pausedMinutes > 0 : _currentMinute < _extinguishmentMinute;

        /// <summary>
        /// Runs on lighting and from the clock timer at each extinguishment. If no unit can be
        /// consumed, the fire goes out at the current minute and timers freeze.
        /// </summary>
        private void Refuel()
        {
            if (_fuelSlot.Consume() == false)
            {
                _extinguishmentMinute = _currentMinute;
                _isWorking = false;
                PauseTimers(_extinguishmentMinute);
                OnExtinguished?.Invoke(this);
                return;
            }
            
            // Unit length is the resource's burn minutes scaled and rounded: 40 × 1.5 gives 60.
            _burnResourceMinutes = ((ulong) UnityEngine.Mathf.Round(_fuelSlot.Resource.BurnMinutes * _burnTimeMultiplier));
            _extinguishmentMinute = _currentMinute + _burnResourceMinutes;
            
            _isWorking = true;

            if (_isPaused == false)
            {
                // Schedules the next Refuel at extinguishment, which continues the chain.
                _dateTimeSceneManager.CreateTimer(_extinguishmentMinute, this, Refuel);
                UnpauseTimers();   
            }
            else
            {
                // While paused no timer is scheduled; the full unit waits in _pausedMinutes for
                // Unpause.
                _pausedMinutes = _burnResourceMinutes;
            }
            
            OnFueled?.Invoke(this);
        }

        private bool CheckResource(WorkStationFuelResourceSO p_resource)
        {
            for (int i = 0; i < _fuelResourceDatabase.Elements.Length; i++)
            {
                // Matches on item scheme, not on the resource object itself.
                if (p_resource.ItemScheme == _fuelResourceDatabase.Elements[i].ItemScheme)
                    return true;
            }

            return false;
        }

        #endregion

        #region Item

        private WorkStationFuelResourceSO GetFuelResource(Item p_item)
        {
            // Only Uint1 of the item's ID is used in the comparison with each scheme's element ID.
            UintID itemID = new UintID(p_item.ID.Uint1);
            foreach (WorkStationFuelResourceSO f in _fuelResourceDatabase.Elements)
            {
                if (f.ItemScheme.ElementID == itemID)
                    return f;
            }

            return null;
        }

        #endregion

        #region Save
        
        /// <summary>
        /// Write order must match Load; the resource is stored by element ID, or as default when
        /// the slot is empty.
        /// </summary>
        public void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(p_elementID: 0, _extinguishmentMinute);
            p_register.SetValue(_burnResourceMinutes);
            p_register.SetValue(_pausedMinutes);
            p_register.SetValue(_isPaused);
            p_register.SetValue(_isWorking);
            p_register.SetValue(_fuelSlot.Amount);
            p_register.SetValue(_fuelSlot.Resource?.ElementID ?? default);
            p_register.SetValue(_pauseMinute);
        }

        public void Load(ILoadRegisterController p_register)
        {
            _extinguishmentMinute = p_register.GetValue<ulong>(p_elementID: 0);
            _burnResourceMinutes = p_register.GetValue<ulong>();
            _pausedMinutes = p_register.GetValue<ulong>();
            _isPaused = p_register.GetValue<bool>();
            _isWorking = p_register.GetValue<bool>();
            int fuelAmount = p_register.GetValue<int>();
            UintID fuelResourceID = p_register.GetValue<UintID>();
            _pauseMinute = p_register.GetValue<ulong>();
            
            // Cancels any scheduled Refuel before rescheduling, so at most one remains; only a
            // running, unpaused state schedules one.
            _dateTimeSceneManager.ClearPublisherTimers(this);
            if (_isWorking && !_isPaused)
                _dateTimeSceneManager.CreateTimer(_extinguishmentMinute, publisher: this, Refuel);
            
            // A default ID means an empty slot; Clear raises OnEmptied because it sets the amount
            // to zero.
            if (fuelResourceID != default)
                _fuelSlot.SetResource(_fuelResourceDatabase.GetElementByID(fuelResourceID), fuelAmount);
            else
                _fuelSlot.Clear();
        }

        #endregion
    }
}
