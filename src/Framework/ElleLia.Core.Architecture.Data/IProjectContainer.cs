/*
 * Project-wide container that also exposes the player object and the loaded databases.
 */
namespace ElleLia.Core.Architecture.Data
{
    public interface IProjectContainer : IElementsContainer
    {
        IObjectContainer Player { get; }
        Databases Databases { get; }
    }
}
