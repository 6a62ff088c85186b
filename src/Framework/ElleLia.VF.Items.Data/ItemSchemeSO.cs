/*
 * Item definition asset that builds runtime Items. CreateEntityInstance asks the overridable
 * CreateItem for the concrete subclass, then calls Setup with this scheme, the variant and a guid.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Schemes/Items/Item Scheme")]
    public class ItemSchemeSO : DatabaseElementSO
    {
        [SerializeField] private ItemData _data = new ItemData();

        public ItemData Data => _data;

        public virtual int GetValue() => _data.Value;

        public Item CreateEntityInstance(ISceneContainer p_scene, uint p_variant = 0, string p_guid = "", bool p_generateGuid = false)
        {
            string guid = p_guid ?? string.Empty;
            // A null guid first becomes empty so the length check cannot throw. A new guid is made
            // only when none was given, generation was requested and the item is not stackable.
            if (guid.Length == 0 && p_generateGuid && !_data.Stackable)
            {
                guid = System.Guid.NewGuid().ToString();
            }

            Item item = CreateItem();
            item.Setup(this, p_variant, guid);
            return item;
        }

        protected virtual Item CreateItem() => new Item();
    }
}
