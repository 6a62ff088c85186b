/*
 * Serializable pair of an item scheme and an integer amount for workstations.
 */
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Settlement.Data
{
    [System.Serializable]
    public struct WorkstationProduct
    {
        public ItemSchemeSO ItemScheme;

        public int Amount;
    }
}
