/*
 * Counts game minutes toward a fixed duration, scaled by a multiplier. AddMinutes only reports
 * whether the duration has been reached, and OnComplete fires only when Complete is called. Save
 * and LoadAndCreate must keep duration, elapsed and multiplier in the same order.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.DateTime.Logic
{
    public class Timer
    {
        public event Action OnComplete;

        private readonly ulong _duration;
        private float _elapsed;
        private float _multiplier = 1f;

        internal object Publisher { get; }

        internal Timer(ulong p_duration, object p_publisher)
        {
            _duration = p_duration;
            Publisher = p_publisher;
        }

        public void SetTimeMultiplier(float p_multiplier)
        {
            _multiplier = p_multiplier;
        }

        internal bool AddMinutes(ulong p_minutes)
        {
            // Elapsed is a float, so fractional progress carries over. With a multiplier of 0.5,
            // adding 4 minutes advances elapsed by 2.
            _elapsed += p_minutes * _multiplier;
            return _elapsed >= _duration;
        }

        internal void Complete()
        {
            OnComplete?.Invoke();
        }

        public void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, _duration);
            // These keyless writes follow key 0 and must match the order of the reads in
            // LoadAndCreate.
            p_register.SetValue(_elapsed);
            p_register.SetValue(_multiplier);
        }

        public static Timer LoadAndCreate(ILoadRegisterController p_register, object p_publisher, ISceneContainer p_container)
        {
            IDateTimeSceneManager dateTimeManager = p_container.GetElement<IDateTimeSceneManager>(true);
            // The timer is rebuilt through the scene manager's CreateTimer, with the saved
            // duration as its length. The elapsed and multiplier values are then restored
            // directly.
            Timer timer = dateTimeManager.CreateTimer(p_register.GetValue<ulong>(0), p_publisher);
            timer._elapsed = p_register.GetValue<float>();
            timer._multiplier = p_register.GetValue<float>();
            return timer;
        }
    }
}
