/*
 * Keeps one object's item stacks in a two-level dictionary keyed by item ID and guid, and enforces
 * a weight limit over them. Every public add builds or receives an ItemStack, checks it with
 * CanAdd and merges it through Insert. Removals lower amounts, then RemoveEmptyStacks prunes, and
 * each successful change raises OnInventoryUpdate. Queries enumerate the stored stacks on each
 * call, so weights and amounts come from the current contents. Save and Load persist the stacks
 * through one runtime register per stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Data;
using ElleLia.VF.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public class InventoryObjectManager : LogicManager<IObjectContainer>, IInventoryObjectManager, ISavableObjectManager
    {
        /// <summary>
        /// Register id passed when creating the per-stack runtime registers in Save.
        /// </summary>
        private const string STACK_REGISTER_ID = "6e3c1482-23ea-4098-961d-7cc56897b963";
        /// <summary>
        /// Slack for float error in weight checks: current 9.7 plus 0.3 can compute slightly above
        /// a limit of 10, and a strict comparison would reject it.
        /// </summary>
        private const float WEIGHT_TOLERANCE = 0.0001f;

        /// <summary>
        /// The outer key is Item.ID and the inner key is Item.Guid. Every removal path calls
        /// RemoveEmptyStacks, so drained stacks and emptied inner dictionaries are dropped, and
        /// IsEmpty relies on this.
        /// </summary>
        private readonly Dictionary<UlongID, Dictionary<string, ItemStack>> _itemStacksLookup = new Dictionary<UlongID, Dictionary<string, ItemStack>>();

        public InventoryData Data { get; }
        public IDictionary<UlongID, Dictionary<string, ItemStack>> ItemStacksLookup => _itemStacksLookup;
        public bool IsEmpty => _itemStacksLookup.Count == 0;
        public bool ForceIgnoreMaxWeight { get; set; }
        public bool CanSaveObject { get; set; } = true;
        public string SaveRegisterID => "d5cf7be1-66a7-4cc0-991e-a382e21b5b04";
        /// <summary>
        /// Recomputed on every read by summing each stored stack's Weight; nothing is cached.
        /// </summary>
        public float CurrentWeight => AllStacks().Sum(x => x.Weight);

        /// <summary>
        /// The base limit from Data plus the return of each OnGetMaxWeightModifier subscriber. For
        /// example, a base of 50 with subscribers returning 10 and -5 gives 55. Invoking the
        /// delegate directly would keep only the last return value, which is why the code loops
        /// over the invocation list.
        /// </summary>
        public float MaxWeight
        {
            get
            {
                float maxWeight = Data.MaxWeight;
                if (OnGetMaxWeightModifier != null)
                {
                    foreach (Func<float> modifier in OnGetMaxWeightModifier.GetInvocationList())
                    {
                        maxWeight += modifier();
                    }
                }
                return maxWeight;
            }
        }

        /// <summary>
        /// The limit applies only when it is not forced off and the unmodified base is above zero,
        /// so a base of 0 means no limit whatever the modifiers return.
        /// </summary>
        private bool IsWeightLimited => !ForceIgnoreMaxWeight && Data.MaxWeight > 0f;

        public event Action OnInventoryUpdate;
        public event Func<float> OnGetMaxWeightModifier;

        public InventoryObjectManager(IObjectContainer p_container, float p_maxWeight) : base(p_container)
        {
            Data = new InventoryData(p_maxWeight);
        }

        #region Add

        /// <summary>
        /// Validates, then merges into storage; the update event fires only on success.
        /// </summary>
        public bool Add(ItemStack p_stack)
        {
            if (!CanAdd(p_stack)) return false;
            Insert(p_stack);
            OnInventoryUpdate?.Invoke();
            return true;
        }

        /// <summary>
        /// Each stack is added on its own; rejected stacks are skipped and no result is reported.
        /// </summary>
        public void Add(List<ItemStack> p_stacks)
        {
            foreach (ItemStack stack in p_stacks)
            {
                Add(stack);
            }
        }

        /// <summary>
        /// Builds a new item instance from the scheme with the given guid and wraps it in a stack
        /// of p_amount; a null scheme returns false before anything is created.
        /// </summary>
        public bool Add(ItemSchemeSO p_scheme, string p_guid, int p_amount)
        {
            if (p_scheme == null) return false;
            return Add(new ItemStack(Container.Scene, p_scheme.CreateEntityInstance(Container.Scene, 0u, p_guid, true), p_amount));
        }

        public bool Add(Item p_item, int p_amount)
        {
            return Add(new ItemStack(Container.Scene, p_item, p_amount));
        }

        /// <summary>
        /// Adds a single unit of p_item. On success it returns through p_stack the stored stack the
        /// unit merged into, not the temporary one; on failure p_stack is left unchanged.
        /// </summary>
        public bool Add(Item p_item, ref ItemStack p_stack)
        {
            ItemStack stack = new ItemStack(Container.Scene, p_item, 1);
            if (!CanAdd(stack)) return false;
            p_stack = Insert(stack);
            OnInventoryUpdate?.Invoke();
            return true;
        }

        /// <summary>
        /// Rejects null stacks or items, amounts of zero or less, categories that Data disallows,
        /// and stacks whose Weight would push the total past the limit.
        /// </summary>
        private bool CanAdd(ItemStack p_stack)
        {
            return p_stack?.Item != null && p_stack.Amount > 0
                && Data.IsAllowed(p_stack.Item.ItemCategory)
                && IsSpaceSufficient(p_stack.Weight);
        }

        /// <summary>
        /// Merges without validation, and Load calls it directly, so loaded stacks skip the
        /// category and weight checks. A stored stack with the same ID and guid gets the amount
        /// added; otherwise a new ItemStack built from the incoming one is stored, so the caller's
        /// instance is not the one kept. Returns the stored stack.
        /// </summary>
        private ItemStack Insert(ItemStack p_stack)
        {
            if (!_itemStacksLookup.TryGetValue(p_stack.Item.ID, out Dictionary<string, ItemStack> stacks))
            {
                stacks = new Dictionary<string, ItemStack>();
                _itemStacksLookup.Add(p_stack.Item.ID, stacks);
            }

            if (stacks.TryGetValue(p_stack.Item.Guid, out ItemStack stored))
            {
                stored.Amount += p_stack.Amount;
            }
            else
            {
                stored = new ItemStack(p_stack);
                stacks.Add(p_stack.Item.Guid, stored);
            }
            return stored;
        }

        #endregion

        #region Remove

        /// <summary>
        /// Matches the exact stored stack by ID and guid, unlike the scheme overloads, which match
        /// any guid.
        /// </summary>
        public bool Remove(ItemStack p_stack)
        {
            return p_stack != null && Remove(p_stack.Item, p_stack.Amount);
        }

        /// <summary>
        /// Removes the reference's amount from the stacks of its scheme, whatever their guid.
        /// </summary>
        public bool Remove(ItemReference p_reference)
        {
            return p_reference != null && Remove(p_reference.ItemScheme, string.Empty, p_reference.GetAmount());
        }

        public bool Remove(ItemSchemeSO p_scheme)
        {
            return Remove(p_scheme, string.Empty, 1);
        }

        /// <summary>
        /// All or nothing: it totals the matching stacks first and takes only if they cover
        /// p_amount, then drains them in enumeration order. For example, with stacks of 3 and 4,
        /// removing 5 leaves 0 and 2, and the empty stack is then dropped.
        /// </summary>
        public bool Remove(ItemSchemeSO p_scheme, string p_guid, int p_amount)
        {
            // Materialized so that the sum and the draining loop see the same set of stacks.
            List<ItemStack> stacks = FindStacks(p_scheme, p_guid).ToList();
            if (p_amount <= 0 || stacks.Sum(x => x.Amount) < p_amount) return false;

            foreach (ItemStack stack in stacks)
            {
                int taken = Mathf.Min(stack.Amount, p_amount);
                stack.Amount -= taken;
                p_amount -= taken;
                if (p_amount <= 0) break;
            }
            RemoveEmptyStacks();
            OnInventoryUpdate?.Invoke();
            return true;
        }

        /// <summary>
        /// Takes from the single stack matching the item's ID and guid, and fails with no change if
        /// that stack holds fewer than p_amount.
        /// </summary>
        public bool Remove(Item p_item, int p_amount)
        {
            ItemStack stored = GetStoredStack(p_item);
            if (p_amount <= 0 || stored == null || stored.Amount < p_amount) return false;

            stored.Amount -= p_amount;
            RemoveEmptyStacks();
            OnInventoryUpdate?.Invoke();
            return true;
        }

        public void RemoveAll()
        {
            _itemStacksLookup.Clear();
            OnInventoryUpdate?.Invoke();
        }

        /// <summary>
        /// Walks copies of the key collections because removing from a Dictionary while enumerating
        /// it throws. It drops stacks at zero or less, then drops any ID left with no stacks.
        /// </summary>
        private void RemoveEmptyStacks()
        {
            foreach (UlongID id in _itemStacksLookup.Keys.ToList())
            {
                Dictionary<string, ItemStack> stacks = _itemStacksLookup[id];
                foreach (string guid in stacks.Keys.ToList())
                {
                    if (stacks[guid].Amount <= 0) stacks.Remove(guid);
                }
                if (stacks.Count == 0) _itemStacksLookup.Remove(id);
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// A null stack gives false: GetStoredStack returns null, and the amount check is
        /// short-circuited.
        /// </summary>
        public bool HasItem(ItemStack p_stack)
        {
            ItemStack stored = GetStoredStack(p_stack?.Item);
            return stored != null && stored.Amount >= p_stack.Amount;
        }

        /// <summary>
        /// Sums every stack of the scheme, or only those with p_guid when it is non-empty. A
        /// p_amount of zero or less is met even when nothing is stored.
        /// </summary>
        public bool HasItem(ItemReference p_reference, string p_guid, int p_amount)
        {
            return p_reference != null && FindStacks(p_reference.ItemScheme, p_guid).Sum(x => x.Amount) >= p_amount;
        }

        /// <summary>
        /// Returns the first matching stack in dictionary order, or null.
        /// </summary>
        public ItemStack GetStack(ItemSchemeSO p_scheme) => FindStacks(p_scheme, string.Empty).FirstOrDefault();

        public ItemStack[] GetStacks(ItemSchemeSO p_scheme) => FindStacks(p_scheme, string.Empty).ToArray();

        public ItemStack[] GetStacks(ItemCategorySO p_category) => AllStacks().Where(x => x.Item.ItemCategory == p_category).ToArray();

        public ItemStack[] GetStacks(ItemCategorySO[] p_categories) => AllStacks().Where(x => p_categories.Contains(x.Item.ItemCategory)).ToArray();

        public List<ItemStack> GetAllStacks() => AllStacks().ToList();

        public int GetItemAmount(ItemSchemeSO p_scheme) => FindStacks(p_scheme, string.Empty).Sum(x => x.Amount);

        public int GetSpaceFor(Item p_item) => p_item == null ? 0 : GetSpaceFor(p_item.Scheme);

        /// <summary>
        /// Returns how many more units fit. It gives 0 for a null or disallowed scheme, and
        /// int.MaxValue when there is no limit or the unit weighs nothing. Otherwise it takes the
        /// floor of remaining weight over unit weight, plus the tolerance. For example, max 10,
        /// current 7.3 and unit 0.9 can compute as 2.9999998, which the tolerance lifts to 3. A
        /// negative remainder clamps to 0.
        /// </summary>
        public int GetSpaceFor(ItemSchemeSO p_scheme)
        {
            if (p_scheme == null || !Data.IsAllowed(p_scheme.Data.Category)) return 0;
            if (!IsWeightLimited || p_scheme.Data.Weight <= 0f) return int.MaxValue;
            return Mathf.Max(0, Mathf.FloorToInt((MaxWeight - CurrentWeight) / p_scheme.Data.Weight + WEIGHT_TOLERANCE));
        }

        /// <summary>
        /// With no limit any weight is accepted; otherwise the total after adding may exceed
        /// MaxWeight by up to WEIGHT_TOLERANCE.
        /// </summary>
        public bool IsSpaceSufficient(float p_weight)
        {
            return !IsWeightLimited || CurrentWeight + p_weight <= MaxWeight + WEIGHT_TOLERANCE;
        }

        private IEnumerable<ItemStack> AllStacks() => _itemStacksLookup.Values.SelectMany(x => x.Values);

        /// <summary>
        /// Matches stored items whose ID's Uint1 equals the scheme's element ID. A null or empty
        /// guid matches every stack of that scheme, and a null scheme matches nothing.
        /// </summary>
        private IEnumerable<ItemStack> FindStacks(ItemSchemeSO p_scheme, string p_guid)
        {
            if (p_scheme == null) return Enumerable.Empty<ItemStack>();
            return AllStacks().Where(x => x.Item.ID.Uint1 == p_scheme.ElementID.Value
                && (string.IsNullOrEmpty(p_guid) || x.Item.Guid == p_guid));
        }

        /// <summary>
        /// Exact lookup by the item's ID and guid; a null item or no match gives null.
        /// </summary>
        private ItemStack GetStoredStack(Item p_item)
        {
            if (p_item == null || !_itemStacksLookup.TryGetValue(p_item.ID, out Dictionary<string, ItemStack> stacks)) return null;
            return stacks.TryGetValue(p_item.Guid, out ItemStack stored) ? stored : null;
        }

        #endregion

        #region Save

        /// <summary>
        /// Creates one runtime register per stack, each filled by a callback that saves that stack
        /// against the items database. It then stores the array of register guids under key 0,
        /// where Load reads them. Only stack contents are written; the weight limit comes from the
        /// constructor.
        /// </summary>
        public void Save(ISaveRegisterController p_register)
        {
            ItemsDatabaseSO database = Container.Scene.Project.Databases.GetElement<ItemsDatabaseSO>(true);
            List<Guid> registerIds = new List<Guid>();
            foreach (ItemStack stack in AllStacks())
            {
                Guid registerId = p_register.CreateRuntimeRegister(STACK_REGISTER_ID);
                // Each foreach iteration has its own stack variable, so every callback saves its
                // own stack.
                p_register.SubscribeRuntimeRegisterSaveCallback(registerId, (register) => stack.Save(register, database));
                registerIds.Add(registerId);
            }
            p_register.SetValue(0u, registerIds.ToArray(), true);
        }

        /// <summary>
        /// Clears the current contents, then subscribes a callback for each saved register guid
        /// that rebuilds the stack, inserts it and raises the update event for that stack. A
        /// missing array loads as empty.
        /// </summary>
        public void Load(ILoadRegisterController p_register)
        {
            ItemsDatabaseSO database = Container.Scene.Project.Databases.GetElement<ItemsDatabaseSO>(true);
            _itemStacksLookup.Clear();
            foreach (Guid registerId in p_register.GetValue<Guid[]>(0u, true) ?? Array.Empty<Guid>())
            {
                p_register.SubscribeRuntimeRegisterLoadCallback(registerId, (register) =>
                {
                    ItemStack.CreateAndLoad(register, Container.Scene, database, (stack) =>
                    {
                        Insert(stack);
                        OnInventoryUpdate?.Invoke();
                    });
                });
            }
        }

        #endregion
    }
}
