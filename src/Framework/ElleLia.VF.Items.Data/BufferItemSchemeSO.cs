/*
 * Item scheme asset for buffer items. Each inspector entry pairs an effect definition with a value
 * to add. CreateItem turns every entry into an EffectWithParameters that carries ExStatisticEffect
 * parameters.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Statistics.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Schemes/Items/Buffer Item Scheme")]
    public class BufferItemSchemeSO : ItemSchemeSO
    {
        [Serializable]
        private class StatisticEffectValue
        {
            [SerializeField] private EffectDefinitionSO _definition;
            [SerializeField] private float _valueToAdd;

            public EffectWithParameters Create()
            {
                return new EffectWithParameters(_definition, new ExStatisticEffect.Parameters { ValueToAdd = _valueToAdd });
            }
        }

        [SerializeField] private float _usageValue = 1f;
        /// <summary>
        /// Starts as an empty array, so a scheme with no entries yields a BufferItem with no
        /// effects.
        /// </summary>
        [SerializeField] private StatisticEffectValue[] _effects = new StatisticEffectValue[0];

        protected override Item CreateItem()
        {
            // A new list is built on each call, so items created from the same scheme never share
            // an effect list.
            List<EffectWithParameters> effects = new List<EffectWithParameters>();
            foreach (StatisticEffectValue effect in _effects)
            {
                effects.Add(effect.Create());
            }

            return new BufferItem(_usageValue, effects);
        }
    }
}
