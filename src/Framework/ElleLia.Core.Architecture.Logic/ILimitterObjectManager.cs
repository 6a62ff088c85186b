/*
 * Reports whether any limiting flag is set, and announces flag changes.
 */
using System;

namespace ElleLia.Core.Architecture.Logic
{
    public interface ILimitterObjectManager
    {
        event Action OnFlagsChanged;

        bool IsLimited { get; }
    }
}
