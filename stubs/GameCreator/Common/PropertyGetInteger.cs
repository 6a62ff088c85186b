// Stand-in for GameCreator.Runtime.Common.PropertyGetInteger (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public class PropertyGetInteger
    {
        [SerializeField] private PropertyTypeGetDecimal _property = new GetDecimalValue();

        public PropertyGetInteger()
        {
        }

        public PropertyGetInteger(PropertyTypeGetDecimal p_property)
        {
            _property = p_property;
        }

        public int Get(Args p_args)
        {
            return (int)Math.Round(_property.Get(p_args));
        }

        public override string ToString()
        {
            return _property.String;
        }
    }
}
