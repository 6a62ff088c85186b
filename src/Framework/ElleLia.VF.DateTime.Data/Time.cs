/*
 * Serialized time of day as hour and minute, read to compute the clock's starting minute.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    [Serializable]
    public class Time
    {
        [SerializeField] private int _hour;
        [SerializeField] private int _minute;

        public int Hour => _hour;
        public int Minute => _minute;
    }
}
