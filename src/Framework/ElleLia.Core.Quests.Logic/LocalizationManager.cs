/*
 * Looks up a table's text by key; a null or empty key gives an empty string, and a missing entry
 * returns the key itself.
 */
using UnityEngine.Localization.Tables;

namespace ElleLia.Core.Quests.Logic
{
    public static class LocalizationManager
    {
        public static string GetLocalizedText(string p_table, string p_key)
        {
            if (string.IsNullOrEmpty(p_key))
            {
                return string.Empty;
            }

            return StringTableDatabase.GetTable(p_table).GetEntry(p_key) ?? p_key;
        }
    }
}
