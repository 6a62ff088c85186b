/*
 * Quest step, built on LootableQuestNode, that completes when one storage type holds every
 * required item and the scene's storage manager reports enough of each configured large resource.
 * TryToProcess reruns both checks on enable, on reset, on inventory updates, on storage assignment
 * and on large-resource changes. Each run publishes an update and, if all requirements are met,
 * completion. Per-entry counters for items and large resources are refreshed by the checks, listed
 * in the objective text and saved in fixed register slots.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Data;
using System;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Logic
{
    [NodeGroup("Inventory")]
    public class LootableConstructionQuestNode : ElleLia.VF.Items.Inventory.Logic.LootableQuestNode
    {
        /// <summary>
        /// One required large resource and the minimum quantity the storage manager must report for
        /// it.
        /// </summary>
        [Serializable]
        private class LargeResourceAmount
        {
            public LargeResourceTypeSO Type;
            [Min(1)]
            public int Amount = 1;
        }

        [SerializeField]
        private LargeResourceAmount[] _largeResources;
        [SerializeField]
        private StorageTypeSO _storageType;
        [SerializeField]
        private LocalizedString _constructionName;

        private IStorageSceneManager _storageManager;
        private IInventoryObjectManager _storageInventoryManager;
        /// <summary>
        /// Last amount read for each _largeResources entry at the same index; sized to match in
        /// OnInitialize.
        /// </summary>
        private int[] _largeResourcesCounters;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            base.OnInitialize(p_playerContainer);
            _storageManager = p_playerContainer.Scene.GetElement<IStorageSceneManager>();
            // Looked up by the serialized storage type; the cached inventory is used by every item
            // check.
            _storageInventoryManager = _storageManager.StorageItemsLookup[_storageType].Inventory;
            _largeResourcesCounters = new int[_largeResources.Length];
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _storageManager.OnStorageAssigned += StorageAssignedHandler;
            _storageManager.OnLargeResourcesChanged += LargeResourcesChangedHandler;

            // The storage inventory may be missing at initialization, so it is looked up again
            // here before subscribing.
            if (_storageInventoryManager == null)
            {
                _storageInventoryManager = _storageManager.StorageItemsLookup[_storageType].Inventory;
            }

            if (_storageInventoryManager != null)
            {
                _storageInventoryManager.OnInventoryUpdate += InventoryUpdateHandler;
            }

            // Evaluates at once, so requirements already met when the node is enabled complete
            // without waiting for an event.
            TryToProcess();
            base.OnEnabled(p_playerContainer);
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _storageManager.OnStorageAssigned -= StorageAssignedHandler;
            _storageManager.OnLargeResourcesChanged -= LargeResourcesChangedHandler;

            if (_storageInventoryManager != null)
            {
                _storageInventoryManager.OnInventoryUpdate -= InventoryUpdateHandler;
            }

            base.OnDisabled(p_playerContainer);
        }

        protected override void ResetData()
        {
            // Clears both counter arrays and then re-evaluates, which refills them from the
            // current storage contents.
            for (int i = 0; i < _largeResourcesCounters.Length; i++)
            {
                _largeResourcesCounters[i] = 0;
            }

            for (int i = 0; i < _itemsCounter.Length; i++)
            {
                _itemsCounter[i] = 0;
            }

            TryToProcess();
        }

        protected override string GetLootableName()
        {
            return _constructionName.GetLocalizedString();
        }

        private void StorageAssignedHandler()
        {
            if (_storageInventoryManager == null)
            {
                _storageInventoryManager = _storageManager.StorageItemsLookup[_storageType].Inventory;
            }

            // Removing before adding keeps the handler from being registered twice when a storage
            // is assigned more than once.
            _storageInventoryManager.OnInventoryUpdate -= InventoryUpdateHandler;
            _storageInventoryManager.OnInventoryUpdate += InventoryUpdateHandler;
            TryToProcess();
        }

        private void TryToProcess()
        {
            bool allChestItemsAvailable = CheckChestsItemsAmount();
            bool allLargeResourcesAvailable = CheckLargeResourcesAmount();

            // The update is published after both checks, so any shown counters reflect the amounts
            // just read.
            PublishOnUpdate();

            if (allChestItemsAvailable && allLargeResourcesAvailable)
            {
                PublishOnProcess();
            }
        }

        private void InventoryUpdateHandler()
        {
            TryToProcess();
        }

        private bool CheckChestsItemsAmount()
        {
            if (_storageInventoryManager == null)
            {
                return false;
            }

            // Keeps reading every item amount after one falls short, so all counters stay current
            // for the objective list.
            bool allItemsAvailable = true;
            for (int i = 0; i < _items.Length; i++)
            {
                InspectorItem inspectorItem = _items[i];
                ItemSchemeSO itemScheme = inspectorItem.ItemReference.ItemScheme;

                _itemsCounter[i] = _storageInventoryManager.GetItemAmount(itemScheme);
                if (_itemsCounter[i] < inspectorItem.ItemReference.GetAmount())
                {
                    allItemsAvailable = false;
                }
            }

            return allItemsAvailable;
        }

        private void LargeResourcesChangedHandler()
        {
            TryToProcess();
        }

        private bool CheckLargeResourcesAmount()
        {
            if (_storageManager == null)
            {
                return false;
            }

            // Counters are filled in a first pass, so the early return in the second pass still
            // leaves every entry updated. Example: required 3 and 5, reported 4 and 2, returns
            // false with counters 4 and 2.
            for (int i = 0; i < _largeResources.Length; i++)
            {
                var largeResource = _largeResources[i];
                _largeResourcesCounters[i] = _storageManager.GetLargeResource(largeResource.Type);
            }

            for (int i = 0; i < _largeResources.Length; i++)
            {
                if (_largeResources[i].Amount > _largeResourcesCounters[i])
                {
                    return false;
                }
            }

            return true;
        }

        protected override string CreateItemsNamesList()
        {
            string list = base.CreateItemsNamesList();

            for (int i = 0; i < _largeResources.Length; i++)
            {
                var largeResource = _largeResources[i];
                // Clamps the shown amount to the requirement, so 7 of 5 displays as [5/5]; met
                // entries are wrapped in strikethrough rich-text tags.
                int currentAmount = Mathf.Min(_largeResourcesCounters[i], largeResource.Amount);

                if (currentAmount >= largeResource.Amount)
                {
                    list += $"<s>- {largeResource.Type.Name} [{currentAmount}/{largeResource.Amount}]</s>\n";
                }
                else
                {
                    list += $"- {largeResource.Type.Name} [{currentAmount}/{largeResource.Amount}]\n";
                }
            }

            return list;
        }

        protected override string SaveRegisterGuid()
        {
            return "447a951a-b786-428c-b6ad-bf6fc6de67c0";
        }

        protected override void OnSave(ISaveRegisterController p_register)
        {
            // Slot 0 holds the item counters and slot 1 the large-resource counters; OnLoad reads
            // them back from the same slots.
            p_register.SetValue(0, _itemsCounter);
            p_register.SetValue(1, _largeResourcesCounters);
        }

        protected override void OnLoad(ILoadRegisterController p_register)
        {
            _itemsCounter = p_register.GetValue<int[]>(0);
            _largeResourcesCounters = p_register.GetValue<int[]>(1);
        }
    }
}
