// Stand-in for GameCreator.Runtime.VisualScripting.Instruction (Game Creator 2, Unity asset not available outside Unity).
using System;
using System.Threading.Tasks;
using GameCreator.Runtime.Common;

namespace GameCreator.Runtime.VisualScripting
{
    [Serializable]
    public abstract class Instruction
    {
        protected static Task DefaultResult => Task.CompletedTask;

        public virtual string Title => GetType().Name;

        public Task Schedule(Args p_args)
        {
            return Run(p_args);
        }

        protected abstract Task Run(Args p_args);
    }
}
