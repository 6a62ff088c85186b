/*
 * Defines a work station built from stages, carrying its config and runtime data. It is
 * initialized, disposed and switched as an element and advanced by Tick. It announces stage
 * transitions through OnStageChanging and OnStageChanged.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWorkStationObjectManager : ILogicManager<IObjectContainer>, IInitializeElement, IDisposeElement, ISwitchableElement
    {
        WorkStationConfigSO Config { get; }
        WorkStationData Data { get; }

        IWorkStationStageManager[] Stages { get; }

        event BoolDelegate<IWorkStationStageManager> OnStageChanging;
        event BoolDelegate<IWorkStationStageManager> OnStageChanged;

        void Tick();
        /// <summary>
        /// Looks a stage up by its manager type, and the class constraint lets the result be null.
        /// </summary>
        TStageManager GetStage<TStageManager>() where TStageManager : class, IWorkStationStageManager;
    }
}
