// Stand-in for Cinemachine.LensSettings (Cinemachine package, not available outside Unity).
using System;

namespace Cinemachine
{
    /// <summary>
    /// Empty here; Cinemachine's LensSettings holds field of view.
    /// </summary>
    [Serializable]
    public struct LensSettings
    {
    }
}
