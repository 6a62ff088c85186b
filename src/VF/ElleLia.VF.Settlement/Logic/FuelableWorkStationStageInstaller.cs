/*
 * Installs a work station stage that uses fuel: Install builds a FuelableWorkStationStageManager
 * from the inherited container and stage data plus the inspector-set config, fuel database, burn
 * time multiplier and always-use-fuel flag.
 */
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class FuelableWorkStationStageInstaller : WorkStationStageInstaller
    {
        [SerializeField]
        private WorkStationStageConfigSO _config;

        [SerializeField]
        private WorkStationFuelResourceDatabaseSO _fuelResourceDatabase;

        [SerializeField]
        private float _burnTimeMultiplier = 1f;

        [SerializeField]
        private bool _alwaysUseFuel;

        public override void Install()
        {
            new FuelableWorkStationStageManager(Container, _config, _stageData, _fuelResourceDatabase, _burnTimeMultiplier, _alwaysUseFuel);
        }
    }
}
