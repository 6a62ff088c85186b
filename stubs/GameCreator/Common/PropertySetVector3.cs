// Stand-in for GameCreator.Runtime.Common.PropertySetVector3, keeping the value set (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public class PropertySetVector3
    {
        public Vector3 Value { get; private set; }

        public void Set(Vector3 p_value, Args p_args)
        {
            Value = p_value;
        }
    }
}
