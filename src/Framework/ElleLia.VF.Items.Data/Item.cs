/*
 * Base runtime item built from an ItemSchemeSO. Setup binds the scheme, variant and guid after
 * construction. Name, weight and category are read live from the scheme's data. Subclasses persist
 * extra fields through SaveState and LoadState, which ItemStack calls after writing keys 0 to 3.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Items.Data
{
    public class Item
    {
        public UlongID ID { get; private set; }
        public string Guid { get; private set; }
        public ItemSchemeSO Scheme { get; private set; }
        public ItemCategorySO ItemCategory => Scheme.Data.Category;
        public string Name => Scheme.Data.Name;
        public float Weight => Scheme.Data.Weight;

        internal uint Variant { get; private set; }

        internal void Setup(ItemSchemeSO p_scheme, uint p_variant, string p_guid)
        {
            Scheme = p_scheme;
            Variant = p_variant;
            Guid = p_guid;
            // The ID combines the scheme's element ID with the variant cast to int.
            ID = new UlongID(p_scheme.ElementID.Value, (int)p_variant);
        }

        protected internal virtual void SaveState(ISaveRegisterController p_register)
        {
        }

        protected internal virtual void LoadState(ILoadRegisterController p_register)
        {
        }
    }
}
