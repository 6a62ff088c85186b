/*
 * Database element asset with no fields of its own, used to define effects.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Effects.Data
{
    [CreateAssetMenu(menuName = "Effects/Effect Definition")]
    public class EffectDefinitionSO : DatabaseElementSO
    {
    }
}
