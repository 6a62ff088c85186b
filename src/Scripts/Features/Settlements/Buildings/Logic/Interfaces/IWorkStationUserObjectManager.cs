/*
 * Represents a user of a work station stage, with a settable Stage and an event that reports stage
 * changes with a stage manager.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWorkStationUserObjectManager : ILogicManager<IObjectContainer>, IDisposeElement
    {
        IWorkStationStageManager Stage { get; set; }

        event Action<IWorkStationStageManager> OnStageChanged;
    }
}
