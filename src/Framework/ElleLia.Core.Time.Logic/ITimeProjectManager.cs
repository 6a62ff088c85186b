/*
 * Project-level contract to read the current TimeMode and switch it.
 */
using ElleLia.Core.Time.Data;

namespace ElleLia.Core.Time.Logic
{
    public interface ITimeProjectManager
    {
        TimeMode Mode { get; }
        void SetTimeMode(TimeMode p_mode);
    }
}
