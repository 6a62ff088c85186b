/*
 * Outer class that only scopes a serializable Parameters type. That type holds one float amount to
 * add, editable in the inspector and settable in code.
 */
using System;
using UnityEngine;

namespace ElleLia.Core.Statistics.Data
{
    public class ExStatisticEffect
    {
        [Serializable]
        public class Parameters
        {
            [SerializeField] private float _valueToAdd;

            public float ValueToAdd
            {
                get => _valueToAdd;
                set => _valueToAdd = value;
            }
        }
    }
}
