// Stand-in for GameCreator.Runtime.VisualScripting.Condition (Game Creator 2, Unity asset not available outside Unity).
using System;
using GameCreator.Runtime.Common;

namespace GameCreator.Runtime.VisualScripting
{
    [Serializable]
    public abstract class Condition
    {
        protected virtual string Summary => GetType().Name;

        public bool Check(Args p_args)
        {
            return Run(p_args);
        }

        protected abstract bool Run(Args p_args);
    }
}
