/*
 * Disposed when the owning, initialized ContainerBehaviour is destroyed.
 */
namespace ElleLia.Core.Architecture.Logic
{
    public interface IDisposeElement
    {
        void DisposeElement();
    }
}
