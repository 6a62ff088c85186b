/*
 * Treats a warehouse site as the set of rack managers found among its children. Racks are
 * collected in InitializeElement, which must run before any add, remove or query call, and each
 * rack's interactable update is re-raised as OnLargeResourcesChanged. Adding fills racks whose
 * CurrentType matches before taking empty ones, removal drains matching racks in list order, and
 * the amount and space queries sum over all racks.
 */
using System.Collections.Generic;

using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.LargeResources.Logic;
namespace ElleLia.VF.Settlement.Logic
{
    public class WarehouseSiteManager : LogicManager<IObjectContainer>, IWarehouseSite
    {
        private readonly List<ILargeResourceStorageObjectManager> _racks;

        public WarehouseSiteType Type { get; }
        public IReadOnlyList<ILargeResourceStorageObjectManager> Racks => _racks;

        public event System.Action OnLargeResourcesChanged;

        public WarehouseSiteManager(IObjectContainer p_container, WarehouseSiteType p_type) : base(p_container)
        {
            Type = p_type;
            _racks = new List<ILargeResourceStorageObjectManager>();
        }

        public void InitializeElement()
        {
            // Unity's parameterless GetComponentsInChildren skips inactive children; each call
            // appends the racks and subscribes to them again.
            foreach (var xComponent in Container.GameObject.GetComponentsInChildren<LargeResourceStorageObjectInstaller>())
            {
                xComponent.Manager.OnInteractableUpdate += LargeResourceStorageUpdatedHandler;
                _racks.Add(xComponent.Manager);
            }
        }

        /// <summary>
        /// Adds one unit per iteration, switching racks when the current one is full. Example: 5
        /// units with 2 free in a matching rack and an empty rack after it put 2 in the first and 3
        /// in the second. Returns false when no rack is left, without taking back units already
        /// added; an amount of zero returns true.
        /// </summary>
        public bool AddLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            ILargeResourceStorageObjectManager xRack = null;
            for (int i = 0; i < p_amount; i++)
            {
                if (xRack == null || !xRack.HasFreeSpace())
                {
                    xRack = GetRack(p_largeResourceType, true);
                    if (xRack == null || !xRack.HasFreeSpace())
                        return false;
                }

                xRack.AddResource(p_largeResourceType);
            }

            return true;
        }

        /// <summary>
        /// Example: removing 4 with matching racks holding 3 and 5 takes 3 from the first and 1
        /// from the second. Returns true only when the full amount was removed; partial removals
        /// stay done.
        /// </summary>
        public bool RemoveLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            foreach (var xRack in _racks)
            {
                if (p_amount <= 0)
                    break;

                if (xRack.IsEmpty || xRack.CurrentType != p_largeResourceType)
                    continue;

                do
                {
                    if (!xRack.RemoveResource(p_largeResourceType))
                        break;

                    p_amount--;
                }
                while (p_amount > 0);
            }
            return (p_amount <= 0);
        }

        public int GetLargeResourceAmount(LargeResourceTypeSO p_largeResourceType)
        {
            int xAmount = 0;
            foreach (var xRack in _racks)
            {
                if (xRack.IsEmpty || xRack.CurrentType != p_largeResourceType)
                    continue;

                xAmount += xRack.CurrentAmount;
            }
            return xAmount;
        }

        public int GetLargeResourceFreeSpace(LargeResourceTypeSO p_largeResourceType)
        {
            int xAmount = 0;
            foreach (var xRack in _racks)
                xAmount += xRack.GetFreeSpace(p_largeResourceType);

            return xAmount;
        }

        /// <summary>
        /// Total capacity for a type: free space plus the units already held by racks of that type.
        /// Example: racks reporting 2 free with 3 held, and 5 free, give 10.
        /// </summary>
        public int GetLargeResourceSpace(LargeResourceTypeSO p_largeResourceType)
        {
            int xAmount = 0;
            foreach (var xRack in _racks)
                xAmount += xRack.GetFreeSpace(p_largeResourceType) + (xRack.CurrentType == p_largeResourceType ? xRack.CurrentAmount : 0);

            return xAmount;
        }

        public bool HasLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            return GetLargeResourceAmount(p_largeResourceType) >= p_amount;
        }

        private ILargeResourceStorageObjectManager GetFreeRack()
        {
            foreach (var xRack in _racks)
            {
                if (xRack.IsEmpty)
                    return xRack;
            }

            return null;
        }

        /// <summary>
        /// Prefers a rack already holding the type that still has space; with p_returnFreeRack it
        /// falls back to the first empty rack.
        /// </summary>
        private ILargeResourceStorageObjectManager GetRack(LargeResourceTypeSO p_largeResourceType, bool p_returnFreeRack = false)
        {
            foreach (var xRack in _racks)
            {
                if (xRack.CurrentType == p_largeResourceType && xRack.HasFreeSpace())
                    return xRack;
            }

            return p_returnFreeRack ? GetFreeRack() : null;
        }

        private void LargeResourceStorageUpdatedHandler()
        {
            OnLargeResourcesChanged?.Invoke();
        }
    }
}
