/*
 * Serializable inspector wrapper around one ItemReference, which is created non-null by default.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [Serializable]
    public class InspectorItem
    {
        [SerializeField] private ItemReference _itemReference = new ItemReference();

        public ItemReference ItemReference => _itemReference;
    }
}
