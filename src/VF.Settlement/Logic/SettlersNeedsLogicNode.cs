/*
 * Logic node that switches a chosen set of settler needs on or off in the scene's consumption
 * manager when executed. For each flag set in _needsFlag, it writes _enabled to the matching
 * Enable property. Needs whose flag is clear keep their current setting.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [NodeGroup("Settlers")]
    public class SettlersNeedsLogicNode : LogicNode
    {
        /// <summary>
        /// Single-bit values let several needs be combined; for example, Meds | Fuel is 10 and
        /// affects only those two.
        /// </summary>
        [Flags]
        private enum SettlerNeeds
        {
            Nutritions = 1,
            Meds = 2,
            Hydration = 4,
            Fuel = 8,
            Clothing = 16,
            Houseing = 32
        }

        [SerializeField] private SettlerNeeds _needsFlag;
        /// <summary>
        /// Value written to every selected need: true enables it, false disables it.
        /// </summary>
        [SerializeField] private bool _enabled;

        protected override void OnExecute(IObjectContainer p_playerContainer)
        {
            ISettlersConsumptionSceneManager consumptionManager = p_playerContainer.Scene.GetElement<ISettlersConsumptionSceneManager>();

            // Each flag is tested on its own, so all selected needs are updated in one execution.
            if (_needsFlag.HasFlag(SettlerNeeds.Nutritions))
            {
                consumptionManager.EnableNutritionNeed = _enabled;
            }

            if (_needsFlag.HasFlag(SettlerNeeds.Meds))
            {
                consumptionManager.EnableMedsNeed = _enabled;
            }

            if (_needsFlag.HasFlag(SettlerNeeds.Hydration))
            {
                consumptionManager.EnableHydrationNeed = _enabled;
            }

            if (_needsFlag.HasFlag(SettlerNeeds.Fuel))
            {
                consumptionManager.EnableFuelNeed = _enabled;
            }

            if (_needsFlag.HasFlag(SettlerNeeds.Clothing))
            {
                consumptionManager.EnableClothingNeed = _enabled;
            }

            if (_needsFlag.HasFlag(SettlerNeeds.Houseing))
            {
                consumptionManager.EnableHousingNeed = _enabled;
            }
        }
    }
}
