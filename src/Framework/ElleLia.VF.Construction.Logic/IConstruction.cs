/*
 * Contract for one construction object. It exposes the construction's state, blueprint, site and
 * implementer. It covers building the whole blueprint or single upgrades, listening for built
 * upgrades by definition type, and attempting deconstruction, which returns whether it was
 * allowed.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public interface IConstruction : ILogicManager<IObjectContainer>
    {
        event Action<IConstruction> OnStateChanged;

        ConstructionState State { get; }

        ConstructionBlueprintSO Blueprint { get; }

        ConstructionSite Site { get; }

        IConstructionImplementer Implementer { get; }

        GameObject GameObject { get; }

        Transform Transform { get; }

        void AddBuiltUpgradeListener<T>(Action<T> p_listener) where T : UpgradeDefinitionSO;

        void Build();

        bool BuildUpgrade(ConstructionStageElement p_element);

        IDeconstructAvailabilityResult TryDeconstruct();
    }
}
