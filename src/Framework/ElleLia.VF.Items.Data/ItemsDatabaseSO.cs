/*
 * Asset database of item schemes, which ItemStack.CreateAndLoad uses to resolve saved scheme IDs.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Databases/Items/Items Database")]
    public class ItemsDatabaseSO : DatabaseSO<ItemSchemeSO>
    {
        [field: SerializeField] public override ItemSchemeSO[] Elements { get; set; }
    }
}
