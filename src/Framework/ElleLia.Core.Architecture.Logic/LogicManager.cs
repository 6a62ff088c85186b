/*
 * Base for managers that register themselves: creating one is enough to add it to its container's
 * elements.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    public abstract class LogicManager<TContainer> : ILogicManager<TContainer>
    {
        protected LogicManager(TContainer p_container)
        {
            Container = p_container;
            // Runs before the derived constructor's body, so the manager is listed before its own
            // fields are set. A container that does not hold elements only gets stored.
            if (p_container is IElementsContainer container)
            {
                container.AddElement(this);
            }
        }

        public TContainer Container { get; }
    }
}
