/*
 * Plain interaction participant over an object container. It satisfies IInteractionObjectManager
 * through the base class's Container.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.InteractionControls.Logic
{
    public class InteractionObjectManager : LogicManager<IObjectContainer>, IInteractionObjectManager
    {
        public InteractionObjectManager(IObjectContainer p_container) : base(p_container)
        {
        }
    }
}
