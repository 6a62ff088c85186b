/*
 * Links a settler's AI to a workplace and to its current production order. It is saved with the
 * object and raises OnWorkplaceChanged with the concrete WorkplaceAiManager.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Save.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWorkplaceAiManager : ILogicManager<IObjectContainer>, IInitializeElement, IDisposeElement, ISavableObjectManager
    {
        ISettlerAiManager Settler { get; }
        IWorkplaceBuilingManager Workplace { get; }
        ProductionOrder Order { get; }

        event Action<WorkplaceAiManager> OnWorkplaceChanged;
    }
}
