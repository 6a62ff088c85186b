/*
 * A manager bound to, and exposing, one container of TContainer.
 */
namespace ElleLia.Core.Architecture.Logic
{
    public interface ILogicManager<TContainer>
    {
        TContainer Container { get; }
    }
}
