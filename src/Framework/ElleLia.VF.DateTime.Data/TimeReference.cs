/*
 * Serialized duration in days, hours and minutes, flattened to minutes; for example, 1 day, 2
 * hours and 3 minutes gives 1563.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    [Serializable]
    public class TimeReference
    {
        [SerializeField] private uint _days;
        [SerializeField] private uint _hours;
        [SerializeField] private uint _minutes;

        public ulong TotalMinutes => _days * 1440UL + _hours * 60UL + _minutes;
    }
}
