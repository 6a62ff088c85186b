/*
 * Instantiates a construction's stage element prefabs under its transform and records each one as
 * a functional object. It also creates one stage element entry for each upgrade in the blueprint.
 * Each object installer inside a new instance gets a GUID derived from the construction
 * container's GUID and a running counter, so the same build order yields the same GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using ElleLia.Core.Architecture.Logic;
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
        /// <summary>
        /// Counts installers across all instantiated elements. It only grows, so every installer
        /// gets a distinct index.
        /// </summary>
        private int _installersCount;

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

            // The prefab is deactivated while it is cloned, so the copy starts inactive and its
            // components do not wake before their GUIDs are set. The prefab's own active flag is
            // restored right after.
            bool active = p_element.Prefab.activeSelf;
            p_element.Prefab.SetActive(false);
            GameObject instance = Object.Instantiate(p_element.Prefab, _construction.Transform);
            p_element.Prefab.SetActive(active);
            foreach (ObjectInstaller installer in instance.GetComponentsInChildren<ObjectInstaller>(true))
            {
                installer.Guid = GetElementGuid(_installersCount++);
            }

            // The copy takes the prefab's original active state only after every GUID is assigned.
            instance.SetActive(active);
            var functionalObject = new FunctionalObject(instance);
            _functionalObjects.Add(functionalObject);
            OnFunctionalElementInstantiated?.Invoke(functionalObject);
        }

        private Guid GetElementGuid(int p_index)
        {
            // The container GUID bytes are joined with the index bytes and MD5-hashed into 16
            // bytes. This gives a repeatable GUID for each pair of container and index; for
            // example, the first two installers use indices 0 and 1.
            byte[] seed = _construction.Container.Guid.ToByteArray().Concat(BitConverter.GetBytes(p_index)).ToArray();
            return new Guid(MD5.HashData(seed));
        }
    }
}
