/*
 * Contract for modifiers that supply an integer happiness modifier from the happiness config.
 */
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IGlobalHappinessModifier
    {
        int GetHappinessModifier(HappinessSceneConfigSO p_happinessConfig);
    }
}
