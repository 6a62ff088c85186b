/*
 * Base quest node whose objective text is a lootable name followed by one line per required item,
 * showing progress against the required amount.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public abstract class LootableQuestNode : QuestNode
    {
        [SerializeField] protected InspectorItem[] _items = new InspectorItem[0];

        /// <summary>
        /// Parallel to _items: index i counts progress for _items[i]. OnInitialize resizes it and
        /// discards earlier counts.
        /// </summary>
        protected int[] _itemsCounter = new int[0];

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            base.OnInitialize(p_playerContainer);
            _itemsCounter = new int[_items.Length];
        }

        public override string GetObjectiveText()
        {
            return GetLootableName() + "\n" + CreateItemsNamesList();
        }

        protected virtual string GetLootableName() => string.Empty;

        protected virtual string CreateItemsNamesList()
        {
            string list = string.Empty;
            for (int i = 0; i < _items.Length; i++)
            {
                ItemReference reference = _items[i].ItemReference;
                int amount = reference.GetAmount();
                // Progress is capped for display, so a counter of 5 against 3 shows [3/3], and a
                // completed line is wrapped in rich-text strikethrough tags.
                int currentAmount = Mathf.Min(_itemsCounter[i], amount);
                string line = $"- {reference.ItemScheme.Data.Name} [{currentAmount}/{amount}]";
                list += currentAmount >= amount ? $"<s>{line}</s>\n" : $"{line}\n";
            }
            return list;
        }
    }
}
