/*
 * Public face of the scene construction registry: events for added, built and removed
 * constructions, the live lookup grouped by type, prefab placement, per-type queries, and
 * collection of implementers by type.
 */
using System;
using System.Collections.Generic;
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public interface IConstructionSceneManager
    {
        event Action<IConstruction> OnConstructionAdded;
        event Action<IConstruction> OnConstructionBuilt;
        event Action<IConstruction> OnConstructionRemoved;

        IDictionary<ConstructionTypeSO, List<IConstruction>> ConstructionsLookup { get; }

        IConstruction Place(GameObject p_prefab, Vector3 p_position);

        IConstruction[] GetAll(ConstructionTypeSO p_type);

        List<T> GetWithImplementer<T>();
    }
}
