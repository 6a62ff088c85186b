/*
 * Object-level manager that holds a teleport target's data. By default it reports itself active
 * and does nothing on initialize; subclasses may override both.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Teleport.Data;

namespace ElleLia.VF.Teleport.Logic
{
    public class TeleportTargetObjectManager : LogicManager<IObjectContainer>, IInitializeElement
    {
        public virtual bool IsActive => true;
        public TeleportTargetData Data { get; }

        public TeleportTargetObjectManager(IObjectContainer p_container, TeleportTargetData p_data) : base(p_container)
        {
            Data = p_data;
        }

        public virtual void InitializeElement()
        {
        }
    }
}
