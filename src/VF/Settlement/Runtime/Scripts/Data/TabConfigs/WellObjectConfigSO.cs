/*
 * Building config for a well: an interval, water and waterskin item schemes, the profession of its
 * settlers, and a localized message shown when there is not enough space.
 */
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Items.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Well/Well Object Config", fileName = "Well_Object_Config")]
    public class WellObjectConfigSO : BuildingConfigSO
    {
        [SerializeField] private TimeReference _interval;
        [SerializeField] private ItemSchemeSO _waterScheme;
        [SerializeField] private ItemSchemeSO _waterskinScheme;
        [SerializeField] private SettlerProfessionDefinitionSO _settlersProfession;
        [SerializeField] private LocalizedString _lackSpaceNotification;

        /// <summary>
        /// Converts the TimeReference to whole minutes on every read and returns them as a ulong.
        /// </summary>
        public ulong Interval => _interval.TotalMinutes;
        public ItemSchemeSO WaterScheme => _waterScheme;
        public ItemSchemeSO WaterskinScheme => _waterskinScheme;
        public SettlerProfessionDefinitionSO SettlersProfession => _settlersProfession;
        /// <summary>
        /// Resolved to text for the current locale on every read, so callers get a string rather
        /// than a LocalizedString.
        /// </summary>
        public string LackSpaceNotification => _lackSpaceNotification.GetLocalizedString();
    }
}
