// Stand-in for the string table loading of the Unity Localization package (not available outside Unity): tables are JSON files under Resources/Localization.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace UnityEngine.Localization.Tables
{
    public static class StringTableDatabase
    {
        private static readonly ConcurrentDictionary<string, StringTable> _tables = new ConcurrentDictionary<string, StringTable>();

        public static StringTable GetTable(string p_tableName)
        {
            string path = Path.Combine(Resources.RootPath, "Localization", p_tableName + ".json");

            return _tables.GetOrAdd(path, p_path => new StringTable(File.Exists(p_path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(p_path))
                : new Dictionary<string, string>()));
        }
    }
}
