/*
 * Serializable group of cloth schemes, forming one entry of a ClothSetSchemeSO.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    [Serializable]
    public class ClothSetElement
    {
        [SerializeField] private ClothSchemeSO[] _schemes;

        public ClothSchemeSO[] Schemes => _schemes;
    }
}
