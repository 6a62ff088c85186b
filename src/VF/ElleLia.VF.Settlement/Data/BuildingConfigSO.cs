/*
 * Holds a designer-created asset with one building's settler capacity, exposed read-only and
 * clamped to 0 through 32 in the inspector.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [Serializable]
    [CreateAssetMenu(menuName = "Configs/Construction/Buildings/Config", fileName = "Config")]
    public class BuildingConfigSO : ScriptableObject
    {
        public int SettlersMaxAmount => _settlersMaxAmount;
        
        [SerializeField, Range(0, 32)]
        private int _settlersMaxAmount;
    }
}
