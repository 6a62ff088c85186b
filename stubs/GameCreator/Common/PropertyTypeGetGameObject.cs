// Stand-in for GameCreator.Runtime.Common.PropertyTypeGetGameObject (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public abstract class PropertyTypeGetGameObject
    {
        public abstract string String { get; }

        public abstract GameObject Get(Args p_args);
    }
}
