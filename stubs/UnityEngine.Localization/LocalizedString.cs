// Stand-in for UnityEngine.Localization.LocalizedString (Unity Localization package, not available outside Unity).
using System;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedString
    {
        [SerializeField] private string _table;
        [SerializeField] private string _entry;

        public bool IsEmpty => string.IsNullOrEmpty(_table) || string.IsNullOrEmpty(_entry);

        public string GetLocalizedString()
        {
            if (IsEmpty)
            {
                return _entry ?? string.Empty;
            }

            // A missing entry gives the key, not Unity's missing-translation message.
            return StringTableDatabase.GetTable(_table).GetEntry(_entry) ?? _entry;
        }
    }
}
