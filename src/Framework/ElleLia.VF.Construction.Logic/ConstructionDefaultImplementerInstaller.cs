/*
 * Base installer for components placed beside a construction installer that need to know whether
 * the blueprint's functional element prefabs contain a given component type.
 */
using System.Linq;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    [RequireComponent(typeof(ConstructionObjectInstaller))]
    public abstract class ConstructionDefaultImplementerInstaller : ObjectContainerInstaller
    {
        protected bool HasFunctionalElement<T>()
        {
            // Searches each non-null element prefab, including inactive children. It returns true
            // as soon as any prefab holds a T anywhere in its hierarchy.
            return GetComponent<ConstructionObjectInstaller>().Blueprint.FunctionalElements
                .Any(p_element => p_element.Prefab != null && p_element.Prefab.GetComponentsInChildren<T>(true).Length > 0);
        }
    }
}
