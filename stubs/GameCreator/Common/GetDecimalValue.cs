// Stand-in for GameCreator.Runtime.Common.GetDecimalValue, a constant number (Game Creator 2, Unity asset not available outside Unity).
using System;
using System.Globalization;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public class GetDecimalValue : PropertyTypeGetDecimal
    {
        [SerializeField] private double _value;

        public GetDecimalValue()
        {
        }

        public GetDecimalValue(double p_value)
        {
            _value = p_value;
        }

        public override string String => _value.ToString(CultureInfo.InvariantCulture);

        public override double Get(Args p_args)
        {
            return _value;
        }
    }
}
