/*
 * Describes one stage of a work station: an interactable, detectable element that Init binds to
 * its station. It exposes the current user, a use position and direction, flags and a processing
 * state. Tick advances the stage, while Process, ExitProcess and BreakProcess drive the work.
 * Events report starting with parameters, the start, exit, break and processing of the stage, and
 * each change of the processing state.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.Helpers;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWorkStationStageManager : IInteractableObjectManager, IDetectable, IInitializeElement
    {
        WorkStationStageConfigSO Config { get; }
        WorkStationStageData Data { get; }

        IWorkStationObjectManager Station { get; }
        IWorkStationUserObjectManager User { get; }

        Vector3 UsePosition { get; }
        Vector3 UseDirection { get; }
        bool IsProcessing { get; }

        WorkStationStageFlags Flags { get; set; }

        event BoolDelegate<WorkStationStartingParameters> OnStarting;
        event BoolDelegate<IWorkStationStageManager> OnStarted;
        event Action<IWorkStationStageManager> OnExited;
        event Action<IWorkStationStageManager> OnBroken;
        event Action<IWorkStationStageManager> OnProcessing;
        event Action<bool> OnChangeProcessing;

        void Init(IWorkStationObjectManager p_stationManager);

        void Tick();

        void Process();
        void ExitProcess();
        void BreakProcess();

        void ExitInteraction();
    }
}
