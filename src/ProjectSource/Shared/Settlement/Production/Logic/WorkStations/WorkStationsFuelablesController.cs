/*
 * Keeps fuel-using work station stages ticking only while they have fuel. Each registered stage
 * gets DisableTick set, fueling clears it and extinguishing sets it again, and a
 * controller-to-stage map routes fuel callbacks back to their stage. Stages that do not always use
 * fuel also have their fuel paused whenever they stop processing.
 */
using System;
using System.Collections.Generic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    internal class WorkStationsFuelablesController
    {
        private readonly List<IWorkStationStageFuelable> _fuelableStages = new List<IWorkStationStageFuelable>();
        private readonly Dictionary<WorkStationFuelController, IWorkStationStageManager> _fuelControllerToStage = new Dictionary<WorkStationFuelController, IWorkStationStageManager>();

        public void AddStage(IWorkStationStageManager p_stageManager)
        {
            // Stages that are not fuelable, or are already registered, are ignored.
            var fuelableManager = p_stageManager as IWorkStationStageFuelable;
            if (fuelableManager == null)
                return;
            if (_fuelableStages.Contains(fuelableManager))
                return;
            if (!fuelableManager.AlwaysUseFuel)
            {
                // Fuel burns only while processing; a stage added while idle is paused straight
                // away.
                p_stageManager.OnChangeProcessing += isProcessing =>
                {
                    if (isProcessing)
                        fuelableManager.FuelController.Unpause();
                    else
                        fuelableManager.FuelController.Pause();
                };
                if (!p_stageManager.IsProcessing)
                    fuelableManager.FuelController.Pause();
            }
            fuelableManager.FuelController.OnFueled += StageFueledHandler;
            fuelableManager.FuelController.OnExtinguished += StageExtinguishedHandler;
            _fuelableStages.Add(fuelableManager);
            // Each fuel controller maps to one stage; a controller already in the map would make
            // Add throw.
            _fuelControllerToStage.Add(fuelableManager.FuelController, p_stageManager);
            // A newly added stage starts with ticking disabled until its controller reports
            // OnFueled.
            SetStageFuelFlag(p_stageManager);
        }

        /// <summary>
        /// Unhooks the fuel callbacks and forgets the stage; non-fuelable stages are ignored.
        /// </summary>
        public void RemoveStage(IWorkStationStageManager p_stageManager)
        {
            var fuelableManager = p_stageManager as IWorkStationStageFuelable;
            if (fuelableManager == null)
                return;
            fuelableManager.FuelController.OnFueled -= StageFueledHandler;
            fuelableManager.FuelController.OnExtinguished -= StageExtinguishedHandler;
            _fuelableStages.Remove(fuelableManager);
            _fuelControllerToStage.Remove(fuelableManager.FuelController);
        }

        private void StageFueledHandler(WorkStationFuelController p_fuelController)
        {
            var stage = _fuelControllerToStage[p_fuelController];
            UnsetStageFuelFlag(stage);
        }

        private void StageExtinguishedHandler(WorkStationFuelController p_fuelController)
        {
            var stage = _fuelControllerToStage[p_fuelController];
            SetStageFuelFlag(stage);
        }

        /// <summary>
        /// The bit checks make setting and clearing idempotent, and other flags are left as they
        /// are.
        /// </summary>
        private void SetStageFuelFlag(IWorkStationStageManager p_stageManager)
        {
            if((p_stageManager.Flags & WorkStationStageFlags.DisableTick) == 0)
                p_stageManager.Flags |= WorkStationStageFlags.DisableTick;
        }

        private void UnsetStageFuelFlag(IWorkStationStageManager p_stageManager)
        {
            if((p_stageManager.Flags & WorkStationStageFlags.DisableTick) != 0)
                p_stageManager.Flags &= ~WorkStationStageFlags.DisableTick;
        }
    }
}
