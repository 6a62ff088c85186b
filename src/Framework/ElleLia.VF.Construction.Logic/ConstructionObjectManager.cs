/*
 * Runs the life of one placed construction. It registers with the scene construction registry on
 * initialize and leaves it on dispose. It builds the blueprint's functional elements once, builds
 * upgrades one stage element at a time, and destroys the object when its implementer allows. A
 * build raises the local state event first and the registry's built event second. Built upgrades
 * go out through a private multicast callback that typed listeners filter.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ElleLia.VF.Construction.Logic
{
    public class ConstructionObjectManager : LogicManager<IObjectContainer>, IConstruction, IInitializeElement, IDisposeElement
    {
        private readonly ConstructionSceneManager _sceneManager;
        /// <summary>
        /// Private multicast fed by AddBuiltUpgradeListener; each entry type-checks the upgrade
        /// before calling its listener.
        /// </summary>
        private Action<UpgradeDefinitionSO> _upgradeBuilt;

        public ConstructionState State { get; private set; }
        public ConstructionBlueprintSO Blueprint { get; }
        public ConstructionSite Site { get; }
        public IConstructionImplementer Implementer => Container.GetElement<IConstructionImplementer>();
        public GameObject GameObject => Container.GameObject;
        public Transform Transform => Container.GameObject.transform;

        public event Action<IConstruction> OnStateChanged;

        public ConstructionObjectManager(IObjectContainer p_container, ConstructionBlueprintSO p_blueprint) : base(p_container)
        {
            Blueprint = p_blueprint;
            Site = new ConstructionSite(this);
            // The registry is fetched once here, before initialization, so Add and Remove both
            // reach the same instance.
            _sceneManager = Container.Scene.GetElement<ConstructionSceneManager>(true);
        }

        public void InitializeElement()
        {
            _sceneManager.Add(this);
        }

        public void DisposeElement()
        {
            _sceneManager.Remove(this);
        }

        public void Build()
        {
            // Repeat calls return early, so functional elements are never instantiated twice.
            if (State == ConstructionState.Built)
            {
                return;
            }

            foreach (StageElementBlueprintSO element in Blueprint.FunctionalElements)
            {
                Site.InstantiateElement(element);
            }

            // The state changes only after every element exists, so listeners see the finished
            // site.
            State = ConstructionState.Built;
            OnStateChanged?.Invoke(this);
            _sceneManager.RaiseBuilt(this);
        }

        public bool BuildUpgrade(ConstructionStageElement p_element)
        {
            // Refuses upgrades before the construction is built, elements that belong to another
            // construction, and elements already built.
            if (State != ConstructionState.Built || p_element.Construction != this || p_element.IsBuilt)
            {
                return false;
            }

            // The flag is set before instantiation, so a listener of the site's instantiation
            // event that calls back in is refused.
            p_element.IsBuilt = true;
            Site.InstantiateElement(p_element.Blueprint);
            // A stage element with no upgrade definition passes null, which every typed listener
            // ignores because null fails the type test.
            _upgradeBuilt?.Invoke(p_element.Blueprint.Upgrade);
            return true;
        }

        public void AddBuiltUpgradeListener<T>(Action<T> p_listener) where T : UpgradeDefinitionSO
        {
            _upgradeBuilt += p_definition =>
            {
                if (p_definition is T definition)
                {
                    p_listener(definition);
                }
            };
        }

        public IDeconstructAvailabilityResult TryDeconstruct()
        {
            IConstructionImplementer implementer = Implementer;
            // With no implementer, deconstruction is allowed.
            IDeconstructAvailabilityResult result = implementer?.GetDeconstructAvailability() ?? new AvailableDeconstruction();

            if (!result.IsAvailable)
            {
                return result;
            }

            // The implementer is told about the teardown before the registry drops the
            // construction and the object is destroyed. Remove raises the removed event now, so a
            // later Remove from DisposeElement finds nothing and stays silent.
            implementer?.OnConstructionDeconstruct();
            _sceneManager.Remove(this);
            Object.Destroy(GameObject);
            return result;
        }
    }
}
