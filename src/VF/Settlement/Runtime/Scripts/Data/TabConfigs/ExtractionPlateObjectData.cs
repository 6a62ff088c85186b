/*
 * Serializable name holder for an extraction plate. Name looks up the localized text for the
 * current locale on every read.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;
namespace ElleLia.VF.Settlement.Data
{
    [Serializable]
    public class ExtractionPlateObjectData
    {
        [SerializeField] private LocalizedString _name;

        public string Name => _name.GetLocalizedString();
    }
}
