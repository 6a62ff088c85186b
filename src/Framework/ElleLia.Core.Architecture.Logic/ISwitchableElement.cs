/*
 * Toggled as the owning ContainerBehaviour is enabled and disabled.
 */
namespace ElleLia.Core.Architecture.Logic
{
    public interface ISwitchableElement
    {
        void EnableElement();
        void DisableElement();
    }
}
