// Stand-in for GameCreator.Runtime.Common.PropertySetGameObject, keeping the value set (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public class PropertySetGameObject
    {
        public GameObject Value { get; private set; }

        public void Set(GameObject p_value, Args p_args)
        {
            Value = p_value;
        }
    }
}
