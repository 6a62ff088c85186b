/*
 * Quest objective that counts how many units of one item the player moves into, or out of, any
 * storage inventory. While the node is enabled it listens to the inventory manager's move events.
 * It keeps stacks that go in the configured direction between the player's inventory and a storage
 * inventory and match the item. Each match adds the stack amount to a counter, publishes an
 * update, and publishes progress once the target is reached. The counter is saved and loaded
 * through the node's save register.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;

namespace ElleLia.VF.Quest.Logic
{
    public class StorageQuestNode : QuestNode
    {
        #region Preset

        /// <summary>
        /// Prefix of the localization key. The task type number is appended to it.
        /// </summary>
        private static readonly string _key = "storage";

        #endregion


        #region Inspector

        [SerializeField]
        private StorageTaskType _taskType;
        [SerializeField]
        private ItemSchemeSO _item;
        [SerializeField]
        private int _amount;

        #endregion


        #region Logic

        private ISceneContainer _sceneContainer;
        private IStorageSceneManager _storagesManager;
        private IInventorySceneManager _inventoryManager;
        private UlongID _itemId;
        private int _counter;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _sceneContainer = p_playerContainer.Scene;
            _storagesManager = _sceneContainer.GetElement<IStorageSceneManager>(true);
            _inventoryManager = _sceneContainer.GetElement<IInventorySceneManager>(true);
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            // The ID pairs the item's element ID with 0, and HandleItemStack compares stack item
            // IDs against it exactly.
            _itemId = new UlongID(_item.ElementID.Value, 0);
            // The subscription is added on enable and removed in OnDisabled, so moves made while
            // the node is disabled are not counted.
            _inventoryManager.OnMoveItem += MoveItemHandler;
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _inventoryManager.OnMoveItem -= MoveItemHandler;
        }

        protected override void ResetData()
        {
            _counter = 0;
        }

        public override string GetObjectiveText()
        {
            // For example, RemoveFromStorage has the value 1 and gives the key "storage_1".
            string key = _key + "_" + (int)_taskType;
            // The localized text receives the item name as {0}, the current count as {1} and the
            // target amount as {2}.
            return string.Format(LocalizationManager.GetLocalizedText("Quests", key), _item.Data.Name, _counter, _amount);
        }

        private void MoveItemHandler(IInventoryObjectManager p_from,  IInventoryObjectManager p_to, ItemStack p_stack)
        {
            // Two direction checks are made, and only the one matching `_taskType` can pass.
            // Adding needs a move from the player's container into a storage inventory, and
            // removing needs the reverse.
            bool isTaskType = (_taskType == StorageTaskType.AddToStorage);
            bool isFromInventoryValid = p_from.Container == PlayerContainer;
            bool isToInventoryValid = IsStorageInventory(p_to);
            bool addToStorage = isTaskType && isFromInventoryValid && isToInventoryValid;

            isTaskType = (_taskType == StorageTaskType.RemoveFromStorage);
            isFromInventoryValid = IsStorageInventory(p_from);
            isToInventoryValid = p_to.Container == PlayerContainer;
            bool removeFromStorage = isTaskType && isFromInventoryValid && isToInventoryValid;

            if (addToStorage || removeFromStorage)
                HandleItemStack(p_stack);
        }

        private void HandleItemStack(ItemStack p_stack)
        {
            if (p_stack.Item.ID != _itemId)
                return;

            UpdateCounter(p_stack.Amount);
        }

        private void UpdateCounter(int p_incrementValue)
        {
            // The counter is not capped. With an amount of 10, a count of 8 plus a stack of 5
            // gives 13. That publishes an update, then progress, and every later matching move
            // publishes progress again.
            _counter += p_incrementValue;
            PublishOnUpdate();

            if (_counter >= _amount)
            {
                PublishOnProcess();
            }
        }

        private bool IsStorageInventory(IInventoryObjectManager p_inventoryManager)
        {
            // Checks by reference against the inventory of every registered storage, so each move
            // costs a scan of all storages.
            foreach (var kvp in _storagesManager.StorageItemsLookup)
            {
                var storageData = kvp.Value;
                var inventory = storageData.Inventory;

                if (inventory == p_inventoryManager)
                    return true;
            }
            return false;
        }

        #endregion


        private enum StorageTaskType
        {
            AddToStorage,
            RemoveFromStorage
        }

        #region Save
        protected override string SaveRegisterGuid()
        {
            return "b3178da7-9fbf-4b16-89ef-90e10b95af71";
        }

        protected override void OnSave(ISaveRegisterController p_register)
        {
            // Slot 0 holds the counter, and OnLoad must read the same slot.
            p_register.SetValue<int>(0, _counter);
        }

        protected override void OnLoad(ILoadRegisterController p_register)
        {
            _counter = p_register.GetValue<int>(0);
        }

        #endregion
    }
}
