/*
 * Database entry asset used as the key that groups constructions by type in the scene registry.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Construction Type")]
    public class ConstructionTypeSO : DatabaseElementSO
    {
    }
}
