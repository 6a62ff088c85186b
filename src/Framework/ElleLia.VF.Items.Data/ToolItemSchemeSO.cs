/*
 * Item scheme whose CreateItem makes a ToolItem from the inspector tier and a starting durability
 * that defaults to 100.
 */
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Schemes/Items/Tool Item Scheme")]
    public class ToolItemSchemeSO : ItemSchemeSO
    {
        [SerializeField] private int _tier;
        [SerializeField] private float _durability = 100f;

        protected override Item CreateItem() => new ToolItem(_tier, _durability);
    }
}
