/*
 * Holds the project's database assets in the order given. It finds databases by type and finds an
 * element by ID across every database of that element type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public class Databases
    {
        private readonly List<ScriptableObject> _databases;

        public Databases(IEnumerable<ScriptableObject> p_databases)
        {
            // The sequence is copied once, so later changes to the source do not show here.
            _databases = new List<ScriptableObject>(p_databases);
        }

        public TDb GetElement<TDb>(bool p_required = false)
        {
            // Returns the first matching database in registration order, or default when none
            // matches and none is required.
            return GetDatabasesOfType<TDb>(p_required).FirstOrDefault();
        }

        public List<T> GetDatabasesOfType<T>(bool p_required = false)
        {
            // OfType also matches subclasses and interfaces. With no match and p_required false,
            // the result is an empty list.
            List<T> databases = _databases.OfType<T>().ToList();
            if (databases.Count == 0 && p_required)
            {
                Missing($"There is no database of type {typeof(T).Name}");
            }

            return databases;
        }

        public T GetDatabaseElement<T>(UintID p_id, bool p_required = false) where T : DatabaseElementSO
        {
            // Only DatabaseSO<T> for exactly this T matches, because generic classes are
            // invariant. A DatabaseSO<Derived> is not searched for a base element type. The first
            // database holding the ID wins.
            foreach (DatabaseSO<T> database in _databases.OfType<DatabaseSO<T>>())
            {
                T element = database.GetElementByID(p_id);
                if (element != null)
                {
                    return element;
                }
            }

            if (p_required)
            {
                Missing($"There is no {typeof(T).Name} of id {p_id.ToHex()} in the databases");
            }

            return null;
        }

        /// <summary>
        /// Logs, then throws InvalidOperationException, so required lookups never return null.
        /// </summary>
        private static void Missing(string p_message)
        {
            Debug.LogError(p_message);
            throw new InvalidOperationException(p_message);
        }
    }
}
