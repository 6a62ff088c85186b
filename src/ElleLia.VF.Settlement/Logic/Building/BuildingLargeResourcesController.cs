/*
 * Treats the warehouse sites registered for one building as a single large-resource store, filling
 * and draining them in the order they were added. The Global operations fall back to the
 * scene-wide storage manager for whatever the sites cannot cover. Sites are added and removed from
 * outside this class.
 */
using System.Collections.Generic;
using ElleLia.VF.LargeResources.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class BuildingLargeResourcesController
    {
        private readonly List<IWarehouseSite>   _warehouseSites = new List<IWarehouseSite>();
        private readonly IStorageSceneManager   _storageManager;


        public BuildingLargeResourcesController(IStorageSceneManager p_storageManager)
        {
            _storageManager = p_storageManager;
        }


        public void AddWarehouseSite(IWarehouseSite p_warehouseSite)
        {
            _warehouseSites.Add(p_warehouseSite);
        }

        public void RemoveWarehouseSite(IWarehouseSite p_warehouseSite)
        {
            _warehouseSites.Remove(p_warehouseSite);
        }

        /// <summary>
        /// Returns the amount that did not fit, or 0 when everything was placed; with no sites the
        /// full amount comes back. Amounts already placed in earlier sites stay there even when
        /// later sites are full.
        /// </summary>
        public int TryAdd(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            foreach(IWarehouseSite warehouseSite in _warehouseSites)
            {
                // Each site gets at most its own free space; for example, 5 to add with 2 free
                // puts 2 here and carries 3 on.
                int addAmount = Mathf.Min(warehouseSite.GetLargeResourceFreeSpace(p_largeResourceType), p_amount);

                if (warehouseSite.AddLargeResource(p_largeResourceType, addAmount))
                {
                    // A site that rejects the add leaves the remainder unchanged for the next
                    // site.
                    p_amount -= addAmount;
                }

                if (p_amount <= 0)
                {
                    return 0;
                }
            }

            return p_amount;
        }

        /// <summary>
        /// Fills sites the same way as TryAdd but reports only whether the whole amount was placed;
        /// a false result can still leave part of it in the sites.
        /// </summary>
        public bool Add(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            foreach (IWarehouseSite warehouseSite in _warehouseSites)
            {
                int addAmount = Mathf.Min(warehouseSite.GetLargeResourceFreeSpace(p_largeResourceType), p_amount);

                if (warehouseSite.AddLargeResource(p_largeResourceType, addAmount))
                {
                    p_amount -= addAmount;
                }

                if (p_amount <= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Free space is read before Add runs, and when Add falls short the sites are taken as full
        /// and the rest goes to scene storage. Example: with 3 free and 5 to add, Add places 3 and
        /// fails, then storage receives 5 - 3 = 2.
        /// </summary>
        public bool AddGlobal(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            int freeSpace = GetFreeSpace(p_largeResourceType);

            if (Add(p_largeResourceType, p_amount))
            {
                return true;
            }

            return _storageManager.AddLargeResource(p_largeResourceType, p_amount - freeSpace);
        }

        public bool Remove(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            foreach (IWarehouseSite warehouseSite in _warehouseSites)
            {
                int removeAmount = Mathf.Min(warehouseSite.GetLargeResourceAmount(p_largeResourceType), p_amount);

                if (warehouseSite.RemoveLargeResource(p_largeResourceType, removeAmount))
                {
                    p_amount -= removeAmount;
                }

                if (p_amount <= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors AddGlobal: with 4 held across the sites and 6 requested, Remove drains 4 and
        /// fails, then storage is asked for 6 - 4 = 2.
        /// </summary>
        public bool RemoveGlobal(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            int amount = GetAmount(p_largeResourceType);

            if (Remove(p_largeResourceType, p_amount))
            {
                return true;
            }

            return _storageManager.RemoveLargeResource(p_largeResourceType, p_amount - amount);
        }

        public bool Has(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            return GetAmount(p_largeResourceType) >= p_amount;
        }

        /// <summary>
        /// Counts the site contents plus the scene storage manager's stock.
        /// </summary>
        public bool HasGlobal(LargeResourceTypeSO p_largeResourceType, int p_amount = 1)
        {
            return GetAmountGlobal(p_largeResourceType) >= p_amount;
        }

        public int GetFreeSpace(LargeResourceTypeSO p_largeResourceType)
        {
            int amount = 0;

            foreach (IWarehouseSite warehouseSite in _warehouseSites)
            {
                amount += warehouseSite.GetLargeResourceFreeSpace(p_largeResourceType);
            }

            return amount;
        }

        public int GetAmount(LargeResourceTypeSO p_largeResourceType)
        {
            int amount = 0;

            foreach (IWarehouseSite warehouseSite in _warehouseSites)
            {
                amount += warehouseSite.GetLargeResourceAmount(p_largeResourceType);
            }

            return amount;
        }

        /// <summary>
        /// Only types with a positive amount in this building's sites appear; the scene storage
        /// stock is not included.
        /// </summary>
        public Dictionary<LargeResourceTypeSO, int> GetAllResourcesAmount()
        {
            Dictionary<LargeResourceTypeSO, int> result = new Dictionary<LargeResourceTypeSO, int>();

            foreach (LargeResourceTypeSO resourceType in _storageManager.LargeResourcesDatabase.Elements)
            {
                int amount = GetAmount(resourceType);

                if (amount > 0)
                {
                    result[resourceType] = amount;
                }
            }

            return result;
        }

        public int GetAmountGlobal(LargeResourceTypeSO p_largeResourceType)
        {
            return GetAmount(p_largeResourceType) + _storageManager.GetLargeResource(p_largeResourceType);
        }
    }
}
