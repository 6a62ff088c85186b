/*
 * Serializable data type passed to the TeleportTargetObjectManager constructor; it has no fields
 * of its own.
 */
using System;

namespace ElleLia.VF.Teleport.Data
{
    [Serializable]
    public class TeleportTargetData
    {
    }
}
