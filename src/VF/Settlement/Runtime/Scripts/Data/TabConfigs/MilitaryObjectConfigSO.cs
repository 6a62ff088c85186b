/*
 * Building config asset for military buildings that adds no fields to its base config.
 */
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Military Object Config", fileName = "Military_Object_Config")]
    public class MilitaryObjectConfigSO : BuildingConfigSO
    {
    }
}
