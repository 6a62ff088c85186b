/*
 * Contract for an interactable, detectable extraction plate that exposes its data, can be switched
 * on and off, and resolves its gathering building.
 */
using System;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IExtractionPlateObjectManager : IInteractableObjectManager, IDetectable
    {
        ExtractionPlateObjectData Data { get; }

        /// <summary>
        /// When several handlers are attached, invoking this Func event returns only the last
        /// handler's result.
        /// </summary>
        event Func<IGatheringBuildingManager> OnGetExtractionBuilding;
        
        void Enable();
        
        void Disable();
        
        IGatheringBuildingManager GetExtractionBuilding();
    }
}
