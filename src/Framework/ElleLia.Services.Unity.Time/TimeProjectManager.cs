/*
 * Holds the project-wide time mode, which starts as normal. Other code reads and sets it; the
 * scene clock stops ticking while it is Halt.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Time.Data;
using ElleLia.Core.Time.Logic;

namespace ElleLia.Services.Unity.Time
{
    public class TimeProjectManager : LogicManager<IProjectContainer>, ITimeProjectManager
    {
        public TimeMode Mode { get; private set; } = TimeMode.Normal;

        public TimeProjectManager(IProjectContainer p_container) : base(p_container)
        {
        }

        public void SetTimeMode(TimeMode p_mode)
        {
            Mode = p_mode;
        }
    }
}
