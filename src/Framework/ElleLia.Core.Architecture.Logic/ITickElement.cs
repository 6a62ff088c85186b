/*
 * Ticked once per Update by an initialized owning ContainerBehaviour.
 */
namespace ElleLia.Core.Architecture.Logic
{
    public interface ITickElement
    {
        void TickElement();
    }
}
