// Stand-in for UnityEngine.Localization.Tables.StringTable (Unity Localization package, not available outside Unity).
using System.Collections.Generic;

namespace UnityEngine.Localization.Tables
{
    public class StringTable
    {
        private readonly Dictionary<string, string> _entries;

        public StringTable(Dictionary<string, string> p_entries)
        {
            _entries = p_entries;
        }

        public string GetEntry(string p_key) => _entries.TryGetValue(p_key, out string text) ? text : null;
    }
}
