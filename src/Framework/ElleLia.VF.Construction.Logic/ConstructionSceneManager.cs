/*
 * Keeps a scene-wide registry of constructions grouped by construction type and raises events when
 * a construction is added, built or removed. Construction managers add and remove themselves
 * through the internal methods and call RaiseBuilt after building. Outside code places prefabs,
 * queries constructions by type, or collects implementers of a given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public class ConstructionSceneManager : LogicManager<ISceneContainer>, IConstructionSceneManager
    {
        /// <summary>
        /// A type's list is created on its first Add and stays in the dictionary even after it
        /// empties.
        /// </summary>
        private readonly Dictionary<ConstructionTypeSO, List<IConstruction>> _constructionsLookup =
            new Dictionary<ConstructionTypeSO, List<IConstruction>>();

        /// <summary>
        /// Exposes the live dictionary, so changes made by callers bypass the added and removed
        /// events.
        /// </summary>
        public IDictionary<ConstructionTypeSO, List<IConstruction>> ConstructionsLookup => _constructionsLookup;

        public event Action<IConstruction> OnConstructionAdded;
        public event Action<IConstruction> OnConstructionBuilt;
        public event Action<IConstruction> OnConstructionRemoved;

        public ConstructionSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public IConstruction Place(GameObject p_prefab, Vector3 p_position)
        {
            GameObject instance = Container.InstantiatePrefab(p_prefab, p_position, Quaternion.identity);
            // The placed prefab must carry an ObjectInstaller at its root whose container holds an
            // IConstruction.
            return instance.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<IConstruction>(true);
        }

        public IConstruction[] GetAll(ConstructionTypeSO p_type)
        {
            // Returns a copy, so callers can keep it while constructions come and go. An unknown
            // type gives an empty array.
            return _constructionsLookup.TryGetValue(p_type, out List<IConstruction> constructions)
                ? constructions.ToArray()
                : Array.Empty<IConstruction>();
        }

        public List<T> GetWithImplementer<T>()
        {
            // Flattens every type's list and keeps the implementers assignable to T. A
            // construction without an implementer yields null, which the type filter drops.
            return _constructionsLookup.Values
                .SelectMany(p_constructions => p_constructions)
                .Select(p_construction => p_construction.Implementer)
                .OfType<T>()
                .ToList();
        }

        internal void Add(IConstruction p_construction)
        {
            ConstructionTypeSO type = p_construction.Blueprint.ConstructionType;

            if (!_constructionsLookup.TryGetValue(type, out List<IConstruction> constructions))
            {
                constructions = new List<IConstruction>();
                _constructionsLookup.Add(type, constructions);
            }

            // A duplicate Add is ignored and raises no added event.
            if (constructions.Contains(p_construction))
            {
                return;
            }

            constructions.Add(p_construction);
            OnConstructionAdded?.Invoke(p_construction);
        }

        internal void Remove(IConstruction p_construction)
        {
            // The removed event fires only when the construction was actually in its type's list,
            // so a second Remove stays silent.
            if (_constructionsLookup.TryGetValue(p_construction.Blueprint.ConstructionType, out List<IConstruction> constructions)
                && constructions.Remove(p_construction))
            {
                OnConstructionRemoved?.Invoke(p_construction);
            }
        }

        internal void RaiseBuilt(IConstruction p_construction)
        {
            OnConstructionBuilt?.Invoke(p_construction);
        }
    }
}
