using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Interaction.Logic
{
    public class InteractionObjectManager : LogicManager<IObjectContainer>, IInteractionObjectManager
    {
        public InteractionObjectManager(IObjectContainer p_container) : base(p_container)
        {
        }
    }
}
