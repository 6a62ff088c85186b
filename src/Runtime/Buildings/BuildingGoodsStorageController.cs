/*
 * Decides when a building's held goods should be carried to storage, and moves them there. A need
 * to store arises when every OnGetNeedToStore subscriber agrees, or when a day has ended since the
 * last transfer. It also requires that some scene storage has room for a held item or large
 * resource, and it is reported only while no worker is reserved. A worker reserved with
 * AssignToStoreGoods asks GetStorageToMoveGoods for a destination, then calls MoveGoodsToStorage,
 * which moves whatever fits, clears the daily request and keeps the reservation only if work
 * remains. Unassigning the reserved settler releases it, and Dispose detaches the day-end and
 * unassignment handlers.
 */
using System;
using System.Linq;

using ElleLia.Core.Architecture.Data;
using ElleLia.Helpers;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.LargeResources.Logic;
using ElleLia.VF.Settlement.Data;
namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// Pairs a storage with its chest inventory; Inventory is null whenever Storage is null.
    /// </summary>
    public class StorageCapacity
    {
        public IStorage Storage;
        public IInventoryObjectManager Inventory => Storage?.Chest.Inventory;
    }

    public class BuildingGoodsStorageController
    {
        private readonly IObjectContainer _container;
        private readonly IStorageSceneManager _storageSceneManager;
        private readonly IDateTimeSceneManager _dateTimeSceneManager;
        private readonly IBuildingChestable _buildingChestable;
        private readonly IBuildingLargeResourcesControllable _largeResourcesControllable;
        private readonly WorkplaceSettlersController _settlersController;

        /// <summary>
        /// The single worker reserved for hauling; null means nobody is reserved and a new request
        /// may be reported.
        /// </summary>
        private IWorkplaceAiManager _workerAssignedToStoreGoods = null;
        /// <summary>
        /// Set by the day-end handler and cleared after each MoveGoodsToStorage, so at least one
        /// transfer is requested per day.
        /// </summary>
        private bool _dailyGoodsStorageRequest = false;

        /// <summary>
        /// All subscribers' answers are combined with And, so one false vetoes the inventory
        /// condition.
        /// </summary>
        public event BoolDelegate OnGetNeedToStore;

        public BuildingGoodsStorageController(
            IObjectContainer p_container,
            IBuildingChestable p_buildingChestable,
            IBuildingLargeResourcesControllable p_largeResourcesControllable,
            WorkplaceSettlersController p_settlersController
        )
        {
            _container = p_container;
            _storageSceneManager = _container.Scene.GetElement<IStorageSceneManager>(true);
            _dateTimeSceneManager = _container.Scene.GetElement<IDateTimeSceneManager>(true);
            _buildingChestable = p_buildingChestable;
            _largeResourcesControllable = p_largeResourcesControllable;
            _settlersController = p_settlersController;

            // Both subscriptions are removed in Dispose; the controller must be disposed with its
            // building or the day manager keeps it alive.
            _settlersController.OnSettlerUnassigned += SettlerUnassignedHandler;
            _dateTimeSceneManager.Day.OnDayEnd += DayEndHandler;
        }

        public void Dispose()
        {
            _dateTimeSceneManager.Day.OnDayEnd -= DayEndHandler;
            _settlersController.OnSettlerUnassigned -= SettlerUnassignedHandler;
        }

        /// <summary>
        /// With no subscribers the inventory condition is false, so only the daily request can
        /// trigger storing. The final check returns false while a worker is reserved, so only one
        /// hauler works at a time.
        /// </summary>
        internal virtual bool NeedToStoreGoods()
        {
            bool xInventoryCondition = false;
            if (OnGetNeedToStore != null)
                xInventoryCondition = OnGetNeedToStore.InvokeAllMembers(BoolDelegateOperation.And);

            if ((xInventoryCondition || _dailyGoodsStorageRequest) && CanStorageAnyGoods())
                return _workerAssignedToStoreGoods == null;

            return false;
        }

        internal void AssignToStoreGoods(IWorkplaceAiManager p_workplaceAiManager)
        {
            _workerAssignedToStoreGoods = p_workplaceAiManager;
        }

        internal bool IsAssignToStoreGoods(IWorkplaceAiManager p_aiManager)
        {
            return _workerAssignedToStoreGoods == p_aiManager;
        }

        private bool CanStorageAnyGoods()
        {
            // Item resources
            foreach (var xItemStack in _buildingChestable.Chest.Inventory.GetAllStacks())
            {
                // Every stack in the chest is checked here, whereas MoveGoodsToStorage only takes
                // stacks in the target storage's allowed categories.
                if (_storageSceneManager.GetSpaceFor(xItemStack.Item) > 0)
                    return true;
            }

            // Large resources
            if (_largeResourcesControllable != null)
            {
                foreach ((var xLargeResourceType, var xAmount) in _largeResourcesControllable.LargeResourcesController.GetAllResourcesAmount())
                {
                    if (_storageSceneManager.GetSpaceFor(xLargeResourceType) > 0)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Space is queried from, and goods are added to, the scene storage manager; p_storage only
        /// selects which item categories are taken.
        /// </summary>
        public void MoveGoodsToStorage(IStorage p_storage)
        {
            // Item resources
            ItemStack[] xItemStackToMove = _buildingChestable.Chest.Inventory.GetStacks(
                p_storage.Config.StorageType.AllowedCategories
            );
            for (int i = 0; i < xItemStackToMove.Length; i++)
            {
                ItemStack xItemStack = xItemStackToMove[i];
                int xStorageSpace = _storageSceneManager.GetSpaceFor(xItemStack.Item);
                // Example: a stack of 10 with 4 free space goes to the else branch, adding and
                // removing 4 and leaving 6 in the chest.
                if (xStorageSpace >= xItemStack.Amount)
                {
                    _storageSceneManager.Add(xItemStack);
                    _buildingChestable.Chest.Inventory.Remove(xItemStack);
                }
                else
                {
                    _storageSceneManager.Add(new ItemStack(_container.Scene, xItemStack.Item, xStorageSpace));
                    _buildingChestable.Chest.Inventory.Remove(xItemStack.Item, xStorageSpace);
                }
            }

            // Large resources
            if (_largeResourcesControllable != null)
            {
                var xControler = _largeResourcesControllable.LargeResourcesController;
                foreach ((var xLargeResourceType, var xAmount) in xControler.GetAllResourcesAmount())
                {
                    int xToMove = xAmount;
                    int xStorageSpace = _storageSceneManager.GetSpaceFor(xLargeResourceType);
                    // Example: 5 units held and 3 free space move 3; the building's units are
                    // removed only after AddLargeResource reports success.
                    int xToAdd = Math.Min(xToMove, xStorageSpace);

                    if (xToAdd > 0 && _storageSceneManager.AddLargeResource(xLargeResourceType, xToAdd))
                        xControler.Remove(xLargeResourceType, xToAdd);
                }
            }

            _dailyGoodsStorageRequest = false;

            // The reservation is cleared first because NeedToStoreGoods returns false while a
            // worker is reserved; if work remains, the same worker keeps the job.
            var xWorker = _workerAssignedToStoreGoods;
            _workerAssignedToStoreGoods = null;

            if (NeedToStoreGoods())
                _workerAssignedToStoreGoods = xWorker;
        }

        /// <summary>
        /// Item storages are searched first, nearest to the worker's position; large-resource
        /// storages are searched only when no item storage was found. Returns null when neither
        /// exists.
        /// </summary>
        public IStorage GetStorageToMoveGoods(IWorkplaceAiManager p_aiManager)
        {
            // Item resources
            var xStorage = _storageSceneManager.GetClosestStoragesForItems(
                _buildingChestable.Chest.Inventory.GetAllStacks(),
                p_aiManager.Container.GameObject.transform.position
            ).FirstOrDefault();

            // Large resources
            if (_largeResourcesControllable != null && xStorage == null)
            {
                xStorage = _storageSceneManager.GetClosestStoragesForLargeResources(
                    _largeResourcesControllable.LargeResourcesController.GetAllResourcesAmount().Keys,
                    p_aiManager.Container.GameObject.transform.position
                ).FirstOrDefault();
            }

            return xStorage;
        }

        private void DayEndHandler()
        {
            _dailyGoodsStorageRequest = true;
        }

        private void SettlerUnassignedHandler(IWorkplaceAiManager p_aiManager)
        {
            // Releasing the reservation lets NeedToStoreGoods report work again for another
            // settler.
            if (p_aiManager == _workerAssignedToStoreGoods)
                _workerAssignedToStoreGoods = null;
        }
    }
}
