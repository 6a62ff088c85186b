/*
 * Base asset for database entries. It holds a serialized numeric ID wrapped as UintID for lookups
 * and a name that defaults to the asset's name. Its validation hook returns null unless a subclass
 * overrides it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.Core.Architecture.Data
{
    public abstract class DatabaseElementSO : ScriptableObject
    {
        [SerializeField] private uint _elementID;
        [SerializeField] protected LocalizedString caption;

        public UintID ElementID => new UintID(_elementID);
        public virtual string ElementName => name;

        public virtual List<ValidationResult> PerformValidation()
        {
            return null;
        }
    }
}
