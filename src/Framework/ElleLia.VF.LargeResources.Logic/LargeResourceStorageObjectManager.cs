/*
 * Stores units of a single large resource type up to a fixed capacity and saves the type and
 * count. The first add sets the type, removing the last unit clears it, and every change raises
 * OnInteractableUpdate. As an interactable it supplies only a display name: it cannot be selected
 * and never creates an interaction.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.LargeResources.Logic
{
    public class LargeResourceStorageObjectManager : LogicManager<IObjectContainer>, ILargeResourceStorageObjectManager, IInteractableObjectManager, ISavableObjectManager
    {
        public LargeResourceTypeSO CurrentType { get; private set; }
        public int CurrentAmount { get; private set; }
        public int Capacity { get; }
        public bool IsEmpty => CurrentAmount <= 0;
        /// <summary>
        /// Empty storage has no name, which also avoids reading Name from a cleared type.
        /// </summary>
        public string InteractableName => IsEmpty ? string.Empty : CurrentType.Name;
        public bool CanBeSelected => false;
        public InteractionDefinitionSO InteractionDefinition => null;
        public string SaveRegisterID => "32879755-3cbd-4c36-9721-7597a5808b0c";
        public bool CanSaveObject => true;

        public event Action OnInteractableUpdate;

        public LargeResourceStorageObjectManager(IObjectContainer p_container, int p_capacity) : base(p_container)
        {
            Capacity = p_capacity;
        }

        public bool HasFreeSpace() => CurrentAmount < Capacity;

        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            p_interaction = null;
            return false;
        }

        public void AssignToInteraction()
        {
        }

        /// <summary>
        /// Empty storage accepts any type up to Capacity; otherwise only the held type fits. For
        /// example, capacity 3 holding 2 of A gives 1 for A and 0 for B.
        /// </summary>
        public int GetFreeSpace(LargeResourceTypeSO p_type)
        {
            if (IsEmpty) return Capacity;
            return CurrentType == p_type ? Capacity - CurrentAmount : 0;
        }

        public bool AddResource(LargeResourceTypeSO p_type)
        {
            if (p_type == null || GetFreeSpace(p_type) <= 0) return false;

            CurrentType = p_type;
            CurrentAmount++;
            OnInteractableUpdate?.Invoke();
            return true;
        }

        public bool RemoveResource(LargeResourceTypeSO p_type)
        {
            if (IsEmpty || CurrentType != p_type) return false;

            CurrentAmount--;
            // Clearing the type at zero lets the next add start a different type.
            if (CurrentAmount == 0) CurrentType = null;
            OnInteractableUpdate?.Invoke();
            return true;
        }

        public void Save(ISaveRegisterController p_register)
        {
            // Key 0 holds the type's element ID, or the default ID when empty; key 1 holds the
            // count.
            p_register.SetValue(0u, IsEmpty ? default : CurrentType.ElementID);
            p_register.SetValue(1u, CurrentAmount);
        }

        public void Load(ILoadRegisterController p_register)
        {
            UintID typeID = p_register.GetValue<UintID>(0u);
            int amount = p_register.GetValue<int>(1u);
            // The type is looked up only for a positive saved count. If that yields no type, the
            // count is forced to 0, so a count never stands without a type.
            CurrentType = amount > 0 ? Container.Scene.Project.Databases.GetDatabaseElement<LargeResourceTypeSO>(typeID, false) : null;
            CurrentAmount = CurrentType != null ? amount : 0;
            OnInteractableUpdate?.Invoke();
        }
    }
}
