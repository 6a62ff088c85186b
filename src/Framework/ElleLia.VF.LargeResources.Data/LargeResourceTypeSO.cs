/*
 * Database element asset describing a large resource type: display name, icon, weight and a value
 * field. All are set in the inspector and read-only at runtime.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.LargeResources.Data
{
    [CreateAssetMenu(menuName = "Schemes/Large Resources/Large Resource Type")]
    public class LargeResourceTypeSO : DatabaseElementSO
    {
        [SerializeField] private string _name;
        [SerializeField] private Sprite _icon;
        [SerializeField] private float _weight;
        [SerializeField] private int _convencionalValue;

        public string Name => _name;
        public Sprite Icon => _icon;
        public float Weight => _weight;
        public int ConvencionalValue => _convencionalValue;
    }
}
