/*
 * Serializable bundle of item references and large-resource references, used as a production
 * order's input or output.
 */
using System;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [Serializable]
    public class ProductionResources
    {
        [SerializeField] private ItemReference[] _itemsReferences;
        [SerializeField] private LargeResourceReference[] _largeResourcesReferences;

        public ItemReference[] ItemsReferences => _itemsReferences;
        public LargeResourceReference[] LargeResourcesReferences => _largeResourcesReferences;

        public ItemReference GetFirstItem()
        {
            // Returns null for an empty list instead of throwing, so callers must either
            // null-check the result or test Length first.
            if (_itemsReferences.Length == 0) return null;

            return _itemsReferences[0];
        }
        
        public LargeResourceReference GetFirstLargeResource()
        {
            if (_largeResourcesReferences.Length == 0) return null;

            return _largeResourcesReferences[0];
        }
    }
}
