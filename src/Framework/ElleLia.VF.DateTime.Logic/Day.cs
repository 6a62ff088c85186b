/*
 * Holds a scene's game clock as a count of elapsed game minutes plus a fixed start offset.
 * Internal code advances it and raises OnMinutesAdded and OnDayEnd for listeners.
 */
using System;

namespace ElleLia.VF.DateTime.Logic
{
    public class Day
    {
        public const int MINUTES_PER_DAY = 1440;

        public event Action<byte> OnMinutesAdded;
        public event Action OnDayEnd;

        private readonly int _startMinute;

        public ulong TotalGameMinutes { get; internal set; }
        public float MinuteTimer { get; internal set; }
        public float MinuteThreshold { get; }
        /// <summary>
        /// Wraps the offset total into 0..1439. For example, a start of 480 with 1000 elapsed
        /// minutes gives 1480 % 1440 = 40.
        /// </summary>
        public int MinuteOfDay => (int)(((ulong)_startMinute + TotalGameMinutes) % MINUTES_PER_DAY);

        internal Day(float p_minuteThreshold, int p_startMinute)
        {
            MinuteThreshold = p_minuteThreshold;
            _startMinute = p_startMinute;
        }

        internal void RaiseMinutesAdded(byte p_minutes)
        {
            OnMinutesAdded?.Invoke(p_minutes);
        }

        internal void RaiseDayEnd()
        {
            OnDayEnd?.Invoke();
        }
    }
}
