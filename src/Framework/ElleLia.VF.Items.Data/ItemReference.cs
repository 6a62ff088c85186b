/*
 * Inspector reference to an item scheme with either a fixed amount or a random amount range.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [Serializable]
    public class ItemReference
    {
        [SerializeField] private ItemSchemeSO _itemScheme;
        [SerializeField] private int _amount = 1;
        [SerializeField] private bool _randomRange;
        [SerializeField] private Vector2Int _amountRange;

        public ItemSchemeSO ItemScheme => _itemScheme;
        public bool RandomRange => _randomRange;
        public Vector2Int AmountRange => _amountRange;

        public int GetAmount()
        {
            // Integer Random.Range excludes its max, so adding 1 to y makes the range inclusive. A
            // range of (2, 4) returns 2, 3 or 4.
            return _randomRange ? UnityEngine.Random.Range(_amountRange.x, _amountRange.y + 1) : _amount;
        }
    }
}
