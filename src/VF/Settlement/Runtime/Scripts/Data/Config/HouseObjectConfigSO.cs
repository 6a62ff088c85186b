/*
 * Building config asset for houses that adds no fields to its base config.
 */
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Construction/Buildings/House Config")]
    public class HouseObjectConfigSO : BuildingConfigSO
    {
    }
}
