/*
 * Contract for the project-level localization manager; it declares no members.
 */
namespace ElleLia.Core.Localization.Logic
{
    public interface ILocalizationProjectManager
    {
    }
}
