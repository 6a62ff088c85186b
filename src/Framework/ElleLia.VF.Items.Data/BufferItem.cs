/*
 * Usable item carrying a list of parameterized effects built by BufferItemSchemeSO. The list is
 * exposed only as an enumerable.
 */
using System.Collections.Generic;
using ElleLia.Core.Effects.Data;

namespace ElleLia.VF.Items.Data
{
    public class BufferItem : UsableItem
    {
        private readonly List<EffectWithParameters> _effects;

        public IEnumerable<EffectWithParameters> Effects => _effects;

        public BufferItem(float p_usageValue, List<EffectWithParameters> p_effects) : base(p_usageValue)
        {
            _effects = p_effects;
        }
    }
}
