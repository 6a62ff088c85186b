/*
 * Serializable inspector pair of a large resource type and an amount, which defaults to one; both
 * are exposed read-only.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.LargeResources.Data
{
    [Serializable]
    public class LargeResourceReference
    {
        [SerializeField] private LargeResourceTypeSO _type;
        [SerializeField] private int _amount = 1;

        public LargeResourceTypeSO Type => _type;
        public int Amount => _amount;
    }
}
