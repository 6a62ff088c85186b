/*
 * Building config for storage buildings: it names a storage type, whose allowed item types are
 * listed on that asset, and an integer weight modifier.
 */
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Construction/Buildings/Storage Config")]
    public class StorageObjectConfigSO : BuildingConfigSO
    {
        [SerializeField] private StorageTypeSO _storageType;
        [SerializeField] private int _additionWeightModifier;

        public StorageTypeSO StorageType => _storageType;
        public int AdditionWeightModifier => _additionWeightModifier;
    }
}
