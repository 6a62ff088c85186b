/*
 * Localization manager bound to the project container. It adds no behaviour beyond its
 * LogicManager base.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Localization.Logic
{
    public class LocalizationProjectManager : LogicManager<IProjectContainer>, ILocalizationProjectManager
    {
        public LocalizationProjectManager(IProjectContainer p_container) : base(p_container)
        {
        }
    }
}
