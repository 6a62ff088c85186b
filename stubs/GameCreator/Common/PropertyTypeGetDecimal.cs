// Stand-in for GameCreator.Runtime.Common.PropertyTypeGetDecimal (Game Creator 2, Unity asset not available outside Unity).
using System;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public abstract class PropertyTypeGetDecimal
    {
        public abstract string String { get; }

        public abstract double Get(Args p_args);
    }
}
