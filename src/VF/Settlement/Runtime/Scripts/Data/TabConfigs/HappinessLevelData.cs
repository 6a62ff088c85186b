/*
 * Serializable happiness level: a Vector2 range, a localized name looked up on each read, and how
 * many new settlers arrive at that level.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
    [Serializable]
    public class HappinessLevelData
    {
        [SerializeField] private Vector2 _range;
        [SerializeField] private LocalizedString _name;
        [SerializeField] private int _newSettlersArrivingAmount;

        public Vector2 Range => _range;
        public string Name => _name.GetLocalizedString();
        public int NewSettlersArrivingAmount => _newSettlersArrivingAmount;
    }
}
