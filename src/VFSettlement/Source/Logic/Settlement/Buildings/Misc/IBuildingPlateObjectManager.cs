/*
 * Contract for an interactable, detectable building plate whose subscribers answer whether it can
 * be interacted with and which building it holds.
 */
using System;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.Helpers;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IBuildingPlateObjectManager : IInteractableObjectManager, IDetectable
    {
        BuildingPlateInteraction PlateInteraction { get; }

        event BoolDelegate OnCanInteract;

        /// <summary>
        /// A Func event with several handlers returns only the last handler's result when invoked.
        /// </summary>
        event Func<IConstructionImplementer> OnGetBuilding;

        T GetBuilding<T>() where T : class, IConstructionImplementer;
    }
}
