/*
 * Generic database asset whose subclasses supply the element array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public abstract class DatabaseSO<T> : ScriptableObject where T : DatabaseElementSO
    {
        public abstract T[] Elements { get; set; }

        /// <summary>
        /// A linear scan that returns the first non-null element with a matching ID, so on
        /// duplicate IDs the earlier entry wins. A null array or a missing ID returns null. When
        /// throwErrorWhenMissing is set, it logs instead and throws KeyNotFoundException with the
        /// ID in hex, such as 0x0000002A.
        /// </summary>
        public T GetElementByID(UintID p_id, bool throwErrorWhenMissing = false)
        {
            if (Elements != null)
            {
                foreach (T element in Elements)
                {
                    if (element != null && element.ElementID == p_id)
                    {
                        return element;
                    }
                }
            }

            if (throwErrorWhenMissing)
            {
                string message = $"{name}: there is no element of id {p_id.ToHex()}";
                Debug.LogError(message);
                throw new KeyNotFoundException(message);
            }

            return null;
        }
    }
}
