/*
 * Holds one settler's state: happiness, needs, sickness, attributes, base info, body and house.
 * The constructor resolves scene managers and builds attributes. InitializeElement then resolves
 * this container's equipment and inventory and subscribes to equip events. Those events recompute
 * a body-part bitmask on the body mesh material, which hides skin under worn cloth. Enable and
 * Disable register the settler with the settlement AI scene manager unless it is flagged as
 * excluded. Save and Load must write and read the same fixed sequence of values in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Visualization.Body;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic {
    public class SettlerAiManager : LogicManager<IObjectContainer>, ISettlerAiManager {
        private readonly SettlerFlags _flags;

        private readonly IHappinessSceneManager _happinessSceneManager;
        private readonly ISettlersSceneManager _settlersSceneManager;
        private IInventoryObjectManager _inventoryManager;
        private IEquipmentObjectManager _equipmentManager;
        private SkinnedMeshRenderer _bodyMesh;
        private IHouseBuildingManager _house;

        public IHouseBuildingManager House {
            get => _house;
            // OnHouseChanged fires on every assignment, even when the value does not change.
            // OnHomeless fires only on a transition from a house to null, not for a settler that
            // never had one.
            set {
                var oldValue = _house;
                _house = value;
                OnHouseChanged?.Invoke();
                if (oldValue != null && _house == null) {
                    // So we have been homeless
                    OnHomeless?.Invoke();
                }
            }
        }

        public SettlerHappiness Happiness { get; set; }
        public SettlerNeeds Needs { get; set; }
        public SettlerSickness Sickness { get; set; }
        public SettlerAttributes Attributes { get; private set; }
        public SettlerBaseInfo BaseInfo { get; private set; }
        public SettlerBody Body { get; private set; }

        public string SaveRegisterID => "1b5a8c90-89f8-413c-b275-185a867dd4b1";
        public bool CanSaveObject => true;

        public SettlerFlags Flags => _flags;

        internal event Action OnInitialized;
        public event Action OnHouseChanged;
        public event Action OnHomeless;

        public event BoolDelegate OnCanBeHired;

        public SettlerAiManager(IObjectContainer p_container, SettlerFlags p_flags) : base(p_container) {
            this._flags = p_flags;

            _happinessSceneManager = Container.Scene.GetElement<IHappinessSceneManager>();
            _settlersSceneManager = Container.Scene.GetElement<ISettlersSceneManager>();
            // Attributes come from the first SettlerAttributesDatabaseSO the project returns;
            // ElementAt(0) throws if there is none.
            Attributes = new SettlerAttributes(Container.Scene.Project.Databases.GetDatabasesOfType<SettlerAttributesDatabaseSO>()
                                                         .ElementAt(0));
        }

        /// <summary>
        /// Requires equipment and inventory managers in the same container. OnInitialized is raised
        /// after the subscriptions. The cutout refresh then applies the mask for anything already
        /// equipped.
        /// </summary>
        public void InitializeElement() {
            _equipmentManager = Container.GetElement<IEquipmentObjectManager>();
            _inventoryManager = Container.GetElement<IInventoryObjectManager>();
            _equipmentManager.OnEquipped += EquipingHandler;
            _equipmentManager.OnUnequipped += UnequippedHandler;
            OnInitialized?.Invoke();
            RefreshCutoutBodyParts();
        }

        /// <summary>
        /// Unsubscribes the handlers added in InitializeElement, so it must only run after that
        /// method.
        /// </summary>
        public void DisposeElement() {
            OnInitialized = null;
            OnHouseChanged = null;
            OnHomeless = null;
            _equipmentManager.OnEquipped -= EquipingHandler;
            _equipmentManager.OnUnequipped -= UnequippedHandler;
        }

        /// <summary>
        /// Besides registering with the settlement, this switches on the GameCreator behavior
        /// Processor component on the settler's game object.
        /// </summary>
        public void EnableElement() {
            if (!_flags.HasFlag(SettlerFlags.EXLUDE_FROM_SETTLEMENT)) {
                Container.Scene.GetElement<ISettlementAiSceneManager>().AddSettler(this);
            }

            Container.GameObject.GetComponent<GameCreator.Runtime.Behavior.Processor>()
                     .enabled = true;
        }

        public void DisableElement() {
            if (!_flags.HasFlag(SettlerFlags.EXLUDE_FROM_SETTLEMENT)) {
                Container.Scene.GetElement<ISettlementAiSceneManager>().RemoveSettler(this);
            }
        }

        public bool IsWarrior() => _settlersSceneManager.IsSettlerWarrior(this);

        public bool CanBeHired() => OnCanBeHired.InvokeAllMembers();

        /// <summary>
        /// For each cloth set element with a non-empty Schemes array, picks one scheme at random,
        /// creates its item and adds it to the inventory. Any item already in the matching slot is
        /// unequipped and removed from the inventory, and the new item is equipped. Elements with
        /// null or empty Schemes, or a null chosen scheme, are skipped.
        /// </summary>
        public void EquipCloths(ClothSetSchemeSO p_clothSet) {
            // Declared outside the loop and reused; Add fills it by ref on each iteration, so
            // every step sees the stack of the item just added.
            ItemStack createdItemStack = default;
            for (int i = 0; i < p_clothSet.ClothSetElements.Count; i++) {
                if (p_clothSet.ClothSetElements[i]
                              .Schemes != null
                    && p_clothSet.ClothSetElements[i]
                                 .Schemes.Length > 0) {
                    // The integer overload of Random.Range excludes its maximum, so a Schemes
                    // array of length 3 yields index 0, 1 or 2.
                    int randomIndex = UnityEngine.Random.Range(0, p_clothSet.ClothSetElements[i]
                                                                       .Schemes.Length);
                    ClothSchemeSO randomizedClothScheme =
                            p_clothSet.ClothSetElements[i]
                                    .Schemes[randomIndex];
                    if (randomizedClothScheme != null) {
                        Item createdItem = randomizedClothScheme.CreateEntityInstance(Container.Scene);
                        _inventoryManager.Add(createdItem, ref createdItemStack);
                        EquipmentSlot slotForCreatedItemStack =
                                _equipmentManager.GetSlotForItem(createdItemStack.Item);
                        // The old item is unequipped and removed from the inventory before the new
                        // one is equipped, so the slot never holds two stacks.
                        if (slotForCreatedItemStack?.HasItem == true) {
                            var itemStack = slotForCreatedItemStack.ItemStack;
                            _equipmentManager.UnEquip(itemStack, false, true);
                            _inventoryManager.Remove(itemStack);
                        }

                        _equipmentManager.Equip(createdItemStack);
                    }
                }
            }
        }

        /// <summary>
        /// The body can be set only once; later calls are ignored. The skinned mesh is cached here
        /// for the cutout mask, and until then the mask update does nothing.
        /// </summary>
        internal void SetBody(SettlerBody p_body) {
            if (Body != null) {
                return;
            }

            Body = p_body;
            _bodyMesh = Body.BodyGO.GetComponentInChildren<SkinnedMeshRenderer>();
        }

        internal void SetBaseInfo(SettlerBaseInfo p_baseInfo) {
            BaseInfo = p_baseInfo;
        }

        internal void SetHappiness(int p_happiness) {
            // Happiness is clamped to 0..100, so 130 is stored as 100 and -5 as 0.
            Happiness = new SettlerHappiness { Value = Mathf.Clamp(p_happiness, 0, 100), };
        }

        /// <summary>
        /// Creates fresh needs. Only the four given consumption values are set; clothing
        /// consumption and all day penalties keep their defaults.
        /// </summary>
        internal void SetNeeds(float p_fuel, float p_food, float p_water, float p_meds) {
            Needs = new SettlerNeeds();
            Needs.Consumption = new SettlerConsumption {
                    FuelConsumed= p_fuel,
                    NutritionConsumed= p_food,
                    HydrationConsumed= p_water,
                    MedsConsumed= p_meds,
            };
        }

        internal void SetSickness(SicknessState p_state) {
            Sickness = new SettlerSickness { State = p_state, };
        }

        private void EquipingHandler(EquipmentSlot p_slot) {
            // Only slots that produced a visual object are bound to the rig and trigger a mask
            // refresh.
            if (p_slot.GO != null) {
                Body?.Rig.BindToRig(p_slot.GO);
                RefreshCutoutBodyParts();
            }
        }

        private void UnequippedHandler(EquipmentSlot p_slot, Item p_item) {
            RefreshCutoutBodyParts();
        }

        /// <summary>
        /// ORs together the CoveredBodyParts of every cloth item whose slot has a visual object,
        /// then writes the result as the _BitMask integer on the body material. For example, cloths
        /// covering parts with values 1 and 4 give a mask of 5, and no cloth gives 0. In Unity,
        /// reading material gives this renderer its own instance, so other renderers are
        /// unaffected.
        /// </summary>
        private void RefreshCutoutBodyParts() {
            BodyPart bodyParts = (BodyPart)0;
            foreach (var slot in _equipmentManager.Slots) {
                if (slot.ItemStack?.Item is ClothItem clothItem
                    && slot.GO != null) {
                    bodyParts |= clothItem.EquippableData.CoveredBodyParts;
                }
            }

            _bodyMesh?.material.SetInt("_BitMask", (int)bodyParts);
        }

        /// <summary>
        /// The first value goes under key 0 and the rest follow in sequence, so Load must read the
        /// same types in exactly this order. Happiness, Sickness and Needs must already exist.
        /// Attributes are stored as a map from each definition's ElementID to its level.
        /// </summary>
        public void Save(ISaveRegisterController p_register) {
            p_register.SetValue(0, Happiness.Value);
            p_register.SetValue(Happiness.CriticalHappinessDaysPenalty);

            p_register.SetValue((int)Sickness.State);

            p_register.SetValue(Needs.HomelessnessDaysPenalty);
            p_register.SetValue(Needs.Consumption.FuelConsumed);
            p_register.SetValue(Needs.Consumption.NutritionConsumed);
            p_register.SetValue(Needs.Consumption.HydrationConsumed);
            p_register.SetValue(Needs.Consumption.MedsConsumed);
            p_register.SetValue(Needs.Consumption.ClothingConsumed);
            p_register.SetValue(Needs.Consumption.CriticalFuelDaysPenalty);
            p_register.SetValue(Needs.Consumption.CriticalNutritionDaysPenalty);
            p_register.SetValue(Needs.Consumption.CriticalHydrationDaysPenalty);
            p_register.SetValue(Needs.Consumption.CriticalMedsDaysPenalty);
            p_register.SetValue(Needs.Consumption.CriticalClothingDaysPenalty);

            var elements = Attributes.AttributeLevels.ToDictionary(x => x.Key.ElementID,
                                                                   x => x.Value);
            p_register.SetValue(elements);
        }

        /// <summary>
        /// Writes into existing Happiness, Sickness and Needs objects, so the Set methods must have
        /// created them first. HappinessLevel is not saved; it is recomputed from the loaded
        /// happiness value.
        /// </summary>
        public void Load(ILoadRegisterController p_register) {
            Happiness.Value = p_register.GetValue<int>(0);
            Happiness.CriticalHappinessDaysPenalty = p_register.GetValue<int>();
            Happiness.HappinessLevel = _happinessSceneManager.GetHappinessLevelData(
                    Happiness.Value);

            Sickness.State = (SicknessState)p_register.GetValue<int>();

            Needs.HomelessnessDaysPenalty = p_register.GetValue<int>();
            Needs.Consumption.FuelConsumed = p_register.GetValue<float>();
            Needs.Consumption.NutritionConsumed = p_register.GetValue<float>();
            Needs.Consumption.HydrationConsumed = p_register.GetValue<float>();
            Needs.Consumption.MedsConsumed = p_register.GetValue<float>();
            Needs.Consumption.ClothingConsumed = p_register.GetValue<float>();
            Needs.Consumption.CriticalFuelDaysPenalty = p_register.GetValue<int>();
            Needs.Consumption.CriticalNutritionDaysPenalty = p_register.GetValue<int>();
            Needs.Consumption.CriticalHydrationDaysPenalty = p_register.GetValue<int>();
            Needs.Consumption.CriticalMedsDaysPenalty = p_register.GetValue<int>();
            Needs.Consumption.CriticalClothingDaysPenalty = p_register.GetValue<int>();

            // Each saved key is resolved back to its attribute definition through the project
            // databases, and that definition's points are set.
            var elements = p_register.GetValue<Dictionary<UintID, float>>();
            foreach (var element in elements) {
                var def = Container.Scene.Project.Databases
                                   .GetDatabaseElement<SettlerAttributeDefinitionSO>(element.Key.Value);
                Attributes.SetAttributePoint(def, element.Value);
            }
        }
    }
}
