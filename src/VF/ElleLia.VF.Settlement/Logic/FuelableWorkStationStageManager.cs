/*
 * A work station stage that burns fuel. It owns a WorkStationFuelController built from the fuel
 * database, the scene's date-time manager, the burn multiplier and the always-use-fuel flag.
 * Saving, loading and disposal are all passed on to that controller.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class FuelableWorkStationStageManager : WorkStationStageManager, IWorkStationStageFuelable, ISavableObjectManager
    {
        public bool AlwaysUseFuel { get; }
        public WorkStationFuelController FuelController { get; }
        /// <summary>
        /// Uses the fuel controller's register ID, since Save and Load only pass through to it.
        /// </summary>
        public string SaveRegisterID => WorkStationFuelController.SAVE_REGISTER_ID;
        public bool CanSaveObject => true;

        public FuelableWorkStationStageManager(IObjectContainer p_container, WorkStationStageConfigSO p_config,
            WorkStationStageData p_stageData, WorkStationFuelResourceDatabaseSO p_fuelResourceDatabase,
            float p_burnTimeMultiplier, bool p_alwaysUseFuel) : base(p_container, p_config, p_stageData)
        {
            AlwaysUseFuel = p_alwaysUseFuel;
            // Container comes from the base class, whose constructor has already run by this
            // point.
            FuelController = new WorkStationFuelController(p_fuelResourceDatabase,
                Container.Scene.GetElement<IDateTimeSceneManager>(true), p_burnTimeMultiplier, p_alwaysUseFuel);
        }

        public void Save(ISaveRegisterController p_register) => FuelController.Save(p_register);

        public void Load(ILoadRegisterController p_register) => FuelController.Load(p_register);

        protected override void OnProcess()
        {
        }

        protected override void OnDisposed()
        {
            FuelController.OnDisposed();
        }
    }
}
