/*
 * Settler-specific asset type; it adds nothing to the fauna AI optimization settings it inherits.
 */
using UnityEngine;

namespace ElleLia.VF.Settlement.Data {
    [CreateAssetMenu(menuName = "Configs/Optimization/Settler Ai Optimization Config", fileName = "Settler_AI_Optimization_Config")]
    public class SettlerAiOptimizationConfigSO : VF.Fauna.Data.AiOptimizationConfigSO {
    }
}
