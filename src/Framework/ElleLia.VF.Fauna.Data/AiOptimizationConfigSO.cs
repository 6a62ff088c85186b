/*
 * Empty abstract asset base that serves as the config type constraint for
 * AiOptimizationObjectManager.
 */
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    public abstract class AiOptimizationConfigSO : ScriptableObject
    {
    }
}
