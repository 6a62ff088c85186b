using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.VF.Construction.Data;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ElleLia.VF.Construction.Logic
{
    public class ConstructionSite
    {
        private readonly IConstruction _construction;
        private readonly List<FunctionalObject> _functionalObjects = new List<FunctionalObject>();
        private readonly ConstructionStageElement[] _upgrades;

        public IReadOnlyList<FunctionalObject> FunctionalObjects => _functionalObjects;

        public event Action<FunctionalObject> OnFunctionalElementInstantiated;

        public ConstructionSite(IConstruction p_construction)
        {
            _construction = p_construction;
            _upgrades = p_construction.Blueprint.Upgrades
                .Select(p_upgrade => new ConstructionStageElement(p_construction, p_upgrade))
                .ToArray();
        }

        public ConstructionStageElement[] GetUpgradesElements() => _upgrades;

        internal void InstantiateElement(StageElementBlueprintSO p_element)
        {
            if (p_element.Prefab == null)
            {
                return;
            }

            GameObject instance = Object.Instantiate(p_element.Prefab, _construction.Transform);
            var functionalObject = new FunctionalObject(instance);
            _functionalObjects.Add(functionalObject);
            OnFunctionalElementInstantiated?.Invoke(functionalObject);
        }
    }
}
