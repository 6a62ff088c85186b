/*
 * Defines a settler profession asset that pairs a localized display name with one attribute
 * definition; the Name property resolves the localized string again on every read.
 */
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Definitions/Settlement/Profession Definition")]
    public class SettlerProfessionDefinitionSO : ScriptableObject
    {
        [SerializeField]
        LocalizedString _name;

        [SerializeField]
        SettlerAttributeDefinitionSO _attribiute;

        public string Name => _name.GetLocalizedString();

        public SettlerAttributeDefinitionSO Attribiute => _attribiute;

    }
}
