/*
 * Computes a workplace's work-rate multiplier from its settlers. Average happiness and summed
 * attribute levels, normalized by MAX_LEVEL times the settler count, are mapped through config
 * curves and multiplied with the base efficiency. Summed additive modifiers are added, and the
 * result is scaled by one plus the summed multiplicative modifiers. Reading Efficiency
 * recalculates on every access.
 */
using System.Linq;

using ElleLia.Helpers;
using ElleLia.VF.Settlement.Data;
namespace ElleLia.VF.Settlement.Logic
{
    public class WorkplaceEfficiencyController
    {
        private readonly WorkplaceSettlersController _settlersController;
        private readonly SettlerAttributeDefinitionSO _settlerAttribute;
        private readonly WorkSceneConfigSO _config;
        private float _efficiency;

        public float Efficiency
        {
            get
            {
                Recalculate();
                return _efficiency;
            }
        }

        public event FloatDelegate OnGetModifiers;
        public event FloatDelegate OnGetMultiplyModifiers;

        public WorkplaceEfficiencyController(WorkplaceSettlersController p_settlersController, SettlerAttributeDefinitionSO p_settlerAttribute, WorkSceneConfigSO p_config)
        {
            _settlersController = p_settlersController;
            _settlerAttribute = p_settlerAttribute;
            _config = p_config;
        }

        public void Recalculate()
        {
            int xCount = _settlersController.Settlers.Count;
            if (xCount == 0)
            {
                // The early return also skips modifiers, so a workplace with no settlers always
                // has zero efficiency.
                _efficiency = 0.0f;
                return;
            }

            float xModifiers = GetModifiersValue();
            float xAverageHappiness = _settlersController.Settlers.Sum(x => x.Settler.Happiness.Value) / (float)xCount;
            int xAttributeValue = _settlersController.Settlers.Sum(x => x.Settler.Attributes.GetAttributeLevel(_settlerAttribute));

            float xHappinessEfficiency = _config.HappinessToEfficiency.Evaluate(xAverageHappiness);
            // Example: two settlers at levels 3 and 5 with MAX_LEVEL 10 give 8 / 20 = 0.4.
            float xAttributeValueNormalized = (float)xAttributeValue / (SettlerAttributeDefinitionSO.MAX_LEVEL * xCount);
            float xAttributeEfficiency = _config.AttributeToEfficiency.Evaluate(xAttributeValueNormalized);
            _efficiency = _config.BaseWorkEfficiency * xHappinessEfficiency * xAttributeEfficiency + xModifiers;

            _efficiency *= GetMultiplyModifiersValue();
        }

        private float GetModifiersValue()
        {
            if (OnGetModifiers == null)
                return 0.0f;

            return OnGetModifiers.InvokeAllMembers(MathDelegateOperation.SUM);
        }

        private float GetMultiplyModifiersValue()
        {
            if (OnGetMultiplyModifiers == null)
                return 1.0f;

            // Example: multiply modifiers summing 0.25 scale efficiency by 1.25; with no
            // subscribers the factor is 1.
            return 1.0f + OnGetMultiplyModifiers.InvokeAllMembers(MathDelegateOperation.SUM);
        }
    }
}
