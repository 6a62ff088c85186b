/*
 * Asset listing cloth set elements, each a group of cloth schemes, exposed as a read-only list
 * view.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    [CreateAssetMenu(menuName = "Schemes/Items/Cloth Set Scheme")]
    public class ClothSetSchemeSO : ScriptableObject
    {
        [SerializeField] private List<ClothSetElement> _clothSetElements = new List<ClothSetElement>();

        public IReadOnlyList<ClothSetElement> ClothSetElements => _clothSetElements;
    }
}
