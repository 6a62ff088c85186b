/*
 * Moves the player's home from one house building to another and keeps items, settlers and content
 * objects consistent while doing it. AssignHouse runs a fixed sequence. It takes the character
 * resolved from GUNNAR_CHARACTER_GUID out of its house, then empties the new house's chests into
 * storage, with a pouch for overflow. Next it moves the old house's chest contents into the new
 * house's chests, then storage, then a pouch. It rehouses the new house's settlers and finally
 * puts the character in the new house. The player-house and expedition content objects are
 * switched over and OnHouseAssigned is raised.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Items.Inventory.Pouches.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    internal class PlayerHouseAssignController
    {
        #region FIELDS

        readonly ISceneContainer _container;

        readonly IStorageSceneManager _storagesSceneManager;
        readonly IPouchesSceneManager _pouchesSceneManager;
        readonly IConstructionSceneManager _constructionSceneManager;
        readonly IGuidSceneManager _guidSceneManager;
        readonly INotificationSceneManager _notificationSceneManager;
        readonly ISettlementSceneManager _settlementSceneManager;

        /// <summary>
        /// Null until the first AssignHouse or SetPlayerHouse call. GetChestsInHouse and
        /// MoveSettlers treat that null as having no previous house.
        /// </summary>
        HouseBuildingManager _currentPlayerHouse;

        #endregion

        public HouseBuildingManager CurrentPlayerHouse => _currentPlayerHouse;

        public event Action OnHouseAssigned;

        public PlayerHouseAssignController(ISceneContainer p_container)
        {
            _container = p_container;
            _storagesSceneManager = p_container.GetElement<IStorageSceneManager>(true);
            _pouchesSceneManager = p_container.GetElement<IPouchesSceneManager>(true);
            _constructionSceneManager = p_container.GetElement<IConstructionSceneManager>(true);
            _guidSceneManager = _container.GetElement<IGuidSceneManager>(true);
            _notificationSceneManager = _container.GetElement<INotificationSceneManager>(true);
            _settlementSceneManager = _container.GetElement<ISettlementSceneManager>(true);
        }

        #region LOGIC

        /// <summary>
        /// p_isExpeditionUnlock only decides whether the new house's expedition content is shown.
        /// </summary>
        public void AssignHouse(IHouseBuildingManager p_newHouse, bool p_isExpeditionUnlock)
        {
            if (p_newHouse == null) return;

            HouseBuildingManager oldHouse = _currentPlayerHouse;

            // Both chest lists are collected before anything moves. With no previous house the old
            // list is empty, and no items are carried over.
            List<ILootableObjectManager> oldHouseChests = GetChestsInHouse(oldHouse);

            HouseBuildingManager newHouse = (HouseBuildingManager)p_newHouse;
            List<ILootableObjectManager> newHouseChests = GetChestsInHouse(newHouse);

            // The character leaves its old house first, which frees a slot there for the settlers
            // displaced in MoveSettlers. It is added to the new house only at the end, after that
            // house has been emptied of settlers.
            MakeGunnarHomeless();

            // Clearing the new house's chests first leaves them empty for the old house's items.
            // Overflow pouches for these cleared items spawn at the old house, or at the new one
            // when there is no old house.
            ThrowOutAssortmentFromNewHouse(oldHouse ?? newHouse, newHouseChests);
            MoveAssortmentToNewHouse(newHouse, oldHouseChests, newHouseChests);
            MoveSettlers(oldHouse, newHouse);
            MoveGunnarToHouse(newHouse);

            // Hides content on the previous house before the field is overwritten. If the same
            // house is reassigned, its content is hidden here and shown again just below.
            _currentPlayerHouse?.Data.PlayerHouseContent?.SetActive(false);
            _currentPlayerHouse?.Data.ExpeditionContent?.SetActive(false);

            _currentPlayerHouse = newHouse;

            _currentPlayerHouse.Data.PlayerHouseContent?.SetActive(true);
            _currentPlayerHouse?.Data.ExpeditionContent?.SetActive(p_isExpeditionUnlock);


            OnHouseAssigned?.Invoke();
        }

        /// <summary>
        /// Records a house as the player's without moving items, settlers or the character. It does
        /// not hide the previous house's content and does not raise OnHouseAssigned.
        /// </summary>
        public void SetPlayerHouse(IHouseBuildingManager p_house, bool p_isExpeditionUnlock)
        {
            _currentPlayerHouse = (HouseBuildingManager)p_house;
            _currentPlayerHouse.Data.PlayerHouseContent?.SetActive(true);
            _currentPlayerHouse?.Data.ExpeditionContent?.SetActive(p_isExpeditionUnlock);
        }

        void ThrowOutAssortmentFromNewHouse(HouseBuildingManager p_currentHouse, List<ILootableObjectManager> p_newHouseChests)
        {
            // Items go to scene storage first; only what storage can't take is dropped into a new
            // pouch.
            List<ItemStack> itemsInHouse = GetItemsAndClearChests(p_newHouseChests);
            MoveItemStacksIntoStorage(itemsInHouse);
            if (itemsInHouse.Count > 0)
            {
                IInventoryObjectManager pouch = _pouchesSceneManager.CreatePouch(false);
                pouch.Container.GameObject.transform.position = p_currentHouse.Data.PouchesSpawn.position;

                foreach (ItemStack item in itemsInHouse)
                {
                    pouch.Add(item);
                }
            }
        }

        void MoveAssortmentToNewHouse(HouseBuildingManager p_newHouse, List<ILootableObjectManager> p_currentHouseChests, List<ILootableObjectManager> p_newHouseChests)
        {
            // Destinations are tried in order: the new house's chests, then storage, then a pouch
            // at the new house's PouchesSpawn. Each step only sees what the previous one left in
            // the list.
            List<ItemStack> itemsInHouse = GetItemsAndClearChests(p_currentHouseChests);

            MoveItemStackIntoChests(itemsInHouse, p_newHouseChests);

            // The notification is shown only when the storage step reports that at least one Add
            // succeeded.
            if (MoveItemStacksIntoStorage(itemsInHouse))
                _notificationSceneManager.Print(new LocalizedNotification("notification_items_moved_to_storage", "UI", _settlementSceneManager.Config.MoveItemsToStorageIcon));

            if (itemsInHouse.Count > 0)
            {
                IInventoryObjectManager pouch = _pouchesSceneManager.CreatePouch(false);
                pouch.Container.GameObject.transform.position = p_newHouse.Data.PouchesSpawn.position;

                foreach (ItemStack item in itemsInHouse)
                {
                    pouch.Add(item);
                }
            }

        }

        void MoveSettlers(HouseBuildingManager p_currentPlayerHouse, HouseBuildingManager p_newPlayerHouse)
        {
            // Walked from the last index down while settlers are removed from this same
            // controller.
            IReadOnlyList<ISettlerAiManager> newHouseSettlers = p_newPlayerHouse.SettlersController.Settlers;
            List<HouseBuildingManager> houses = GetHouses();
            for (int i = newHouseSettlers.Count - 1; i >= 0; i--)
            {
                ISettlerAiManager settler = newHouseSettlers[i];
                p_newPlayerHouse.SettlersController.RemoveSettler(settler);
                settler.House = null;

                // A displaced settler prefers the old player house while it has room. Otherwise it
                // takes the first built, non-full, non-player house other than the new one, in
                // GetHouses order. With no match, or with IGNORE_HOUSING, its House stays null.
                if (!settler.Flags.HasFlag(SettlerFlags.IGNORE_HOUSING))
                {
                    if (p_currentPlayerHouse != null && !p_currentPlayerHouse.SettlersController.IsSettlerLimitReached())
                    {
                        p_currentPlayerHouse.SettlersController.AddSettler(settler);
                        settler.House = p_currentPlayerHouse;

                        continue;
                    }

                    foreach (HouseBuildingManager house in houses)
                    {
                        if (house.IsPlayerHouse || house.Construction.State != ConstructionState.Built || house.SettlersController.IsSettlerLimitReached() || house == p_newPlayerHouse)
                        {
                            continue;
                        }

                        house.SettlersController.AddSettler(settler);
                        settler.House = house;
                        break;
                    }
                }
            }
        }

        void MakeGunnarHomeless()
        {
            // When the character can't be resolved, an error is logged and the house change goes
            // on without it.
            IObjectContainer gunnarContainer = _guidSceneManager.ResolveGuid(SettlersSceneConfigSO.GUNNAR_CHARACTER_GUID);
            if (gunnarContainer == null)
            {
                Debug.LogError($"Failed to get Gunnar under ID \"{SettlersSceneConfigSO.GUNNAR_CHARACTER_GUID}\"!!");

                return;
            }

            ISettlerAiManager settlerGunnarManager = gunnarContainer.GetElement<ISettlerAiManager>(true);
            // Removal goes through the settler's current house; a character without a house only
            // gets its House cleared.
            settlerGunnarManager.House?.SettlersController.RemoveSettler(settlerGunnarManager);
            settlerGunnarManager.House = null;
        }

        void MoveGunnarToHouse(HouseBuildingManager p_newHouse)
        {
            IObjectContainer gunnarContainer = _guidSceneManager.ResolveGuid(SettlersSceneConfigSO.GUNNAR_CHARACTER_GUID);
            if (gunnarContainer == null)
            {
                Debug.LogError($"Failed to get Gunnar under ID \"{SettlersSceneConfigSO.GUNNAR_CHARACTER_GUID}\"!!");

                return;
            }

            ISettlerAiManager settlerGunnarManager = gunnarContainer.GetElement<ISettlerAiManager>(true);
            settlerGunnarManager.House = p_newHouse;
            p_newHouse.SettlersController.AddSettler(settlerGunnarManager);
        }

        void MoveItemStackIntoChests(List<ItemStack> p_itemStacks, List<ILootableObjectManager> p_chests)
        {
            // Stacks are filled into chests in list order, and a stack's amount drops only when
            // the chest's Add succeeds. Example: a stack of 30, with chest A having space 20 and
            // chest B space 15, puts 20 in A and 10 in B, and the stack is removed. Anything left
            // stays in the list for the next step.
            for (int i = p_itemStacks.Count - 1; i >= 0; i--)
            {
                ItemStack stack = p_itemStacks[i];
                foreach (ILootableObjectManager chest in p_chests)
                {
                    int spaceForItems = chest.Inventory.GetSpaceFor(stack.Item);
                    int amountToMove = Math.Min(stack.Amount, spaceForItems);

                    if (chest.Inventory.Add(stack.Item, amountToMove))
                    {
                        stack.Amount -= amountToMove;
                    }

                    if (stack.Amount == 0)
                    {
                        break;
                    }
                }

                if (stack.Amount == 0)
                {
                    p_itemStacks.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns true when any Add to storage succeeded. Each stored portion is a new ItemStack
        /// created with this controller's scene container, while the original stack keeps the
        /// remainder.
        /// </summary>
        bool MoveItemStacksIntoStorage(List<ItemStack> p_itemStacks)
        {
            bool anyMoved = false;

            for (int i = p_itemStacks.Count - 1; i >= 0; i--)
            {
                ItemStack stack = p_itemStacks[i];

                int spaceForItems = _storagesSceneManager.GetSpaceFor(stack.Item);
                int amountToMove = Math.Min(stack.Amount, spaceForItems);

                if (_storagesSceneManager.Add(new ItemStack(_container, stack.Item, amountToMove)))
                {
                    stack.Amount -= amountToMove;
                    anyMoved = true;
                }

                if (stack.Amount == 0)
                {
                    p_itemStacks.RemoveAt(i);
                }
            }

            return anyMoved;
        }

        List<HouseBuildingManager> GetHouses()
        {
            // Collects every construction whose implementer is a HouseBuildingManager across all
            // lookup lists; 64 is only the starting capacity.
            List<HouseBuildingManager> list = new(64);
            foreach (List<IConstruction> constructions in _constructionSceneManager.ConstructionsLookup.Values)
            {
                foreach (IConstruction construction in constructions)
                {
                    if (construction.Implementer is HouseBuildingManager hbm)
                    {
                        list.Add(hbm);
                    }
                }
            }

            return list;
        }

        List<ItemStack> GetItemsAndClearChests(List<ILootableObjectManager> p_chests)
        {
            // All stacks from every inner dictionary are gathered before the chest's RemoveAll
            // call, so the list holds what the chests contained.
            List<ItemStack> items = new(128);
            foreach (ILootableObjectManager chest in p_chests)
            {
                foreach (Dictionary<string, ItemStack> dictionary in chest.Inventory.ItemStacksLookup.Values)
                {
                    items.AddRange(dictionary.Values);
                }

                chest.Inventory.RemoveAll();
            }

            return items;
        }

        List<ILootableObjectManager> GetChestsInHouse(HouseBuildingManager p_house)
        {
            List<ILootableObjectManager> chests = new(5);

            // A null house, as on a first assignment, yields an empty list.
            if (p_house == null) return chests;

            foreach (FunctionalObject functionalObject in p_house.Construction.Site.FunctionalObjects)
            {
                // Searches every ObjectInstaller under each functional object's root object,
                // keeping those whose container has a lootable manager.
                foreach (ObjectInstaller oi in functionalObject.References.Object.GetComponentsInChildren<ObjectInstaller>())
                {
                    ILootableObjectManager lootableObjectManager = oi.ObjectContainer.GetElement<ILootableObjectManager>(false);
                    if (lootableObjectManager != null)
                    {
                        chests.Add(lootableObjectManager);
                    }
                }
            }

            return chests;
        }
        #endregion
    }
}
