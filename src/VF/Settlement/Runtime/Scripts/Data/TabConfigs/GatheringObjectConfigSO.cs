/*
 * Building config for a gathering workplace: a cycle interval, base gather points per cycle, the
 * orders it can run, the profession of its settlers and whether tier 1 orders unlock at startup.
 * Listeners can subscribe to OnValuesChanged, which ValuesChangedHandler raises.
 */
using System;
using UnityEngine;
using ElleLia.VF.DateTime.Data;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Workplace/Gathering Object Config", fileName = "Gathering_Object_Config")]
    public class GatheringObjectConfigSO : BuildingConfigSO
    {
        [SerializeField] private TimeReference _interval;
        [SerializeField] private int _baseGatherPointsPerCycle;
        /// <summary>
        /// Defaults to true for newly created configs.
        /// </summary>
        [SerializeField] private bool _unlockTier1AtStartup = true;
        [SerializeField] private GatheringOrder[] _orders;
        [SerializeField] private SettlerProfessionDefinitionSO _settlersProfession;

        public event Action OnValuesChanged;

        /// <summary>
        /// Returned as the raw TimeReference, whereas the well config converts its interval to
        /// minutes.
        /// </summary>
        public TimeReference Interval => _interval;
        public GatheringOrder[] Orders => _orders;
        public int BaseGatherPointsPerCycle => _baseGatherPointsPerCycle;
        public SettlerProfessionDefinitionSO SettlersProfession => _settlersProfession;
        public bool UnlockTier1AtStartup => _unlockTier1AtStartup;

        private void ValuesChangedHandler()
        {
            OnValuesChanged?.Invoke();
        }

        protected void Editor_ResetTools()
        {
        }
    }
}
