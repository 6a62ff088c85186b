/*
 * Called in add order when the owning container runs InitializeElements.
 */
namespace ElleLia.Core.Architecture.Logic
{
    public interface IInitializeElement
    {
        void InitializeElement();
    }
}
