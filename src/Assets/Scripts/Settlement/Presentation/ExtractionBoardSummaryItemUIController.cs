/*
 * Summary entry for one gathering order, showing its icon and a number of groups. SetupElement
 * stores the order and tooltip and sets the group count, which SetGroupsAmount can change later.
 * Hovering builds a loot tooltip in which each amount is multiplied by the group count, and
 * leaving hides it.
 */
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Presentation;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public class ExtractionBoardSummaryItemUIController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        #region Inspector
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private TextMeshProUGUI _groupsAmount;
        [SerializeField]
        private UiElement _difficultyMarkersContainer;
        #endregion


        #region Fields
        private GatheringOrderController _gatheringOrderController;
        private TooltipController _itemsListTooltip;
        private int _groups;
        #endregion


        #region Properties
        public GatheringOrderController CurrentController => _gatheringOrderController;
        public int Groups => _groups;
        #endregion


        #region Methods
        public void SetupElement(GatheringOrderController p_order, int p_groupsAmount, TooltipController p_itemsListTooltip)
        {
            _gatheringOrderController = p_order;
            _icon.sprite = p_order.Order.GetIcon();
            _itemsListTooltip = p_itemsListTooltip;

            // The group count is set last, going through SetGroupsAmount so the stored value and
            // the label stay in step.
            SetGroupsAmount(p_groupsAmount);
        }

        public void SetGroupsAmount(int p_amount)
        {
            _groups = p_amount;
            _groupsAmount.text = $"{p_amount}";
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            TooltipMouseHandler(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            TooltipMouseHandler(false);
        }

        private void TooltipMouseHandler(bool p_flag)
        {
            if (!p_flag)
            {
                _itemsListTooltip.HideTooltip();
                return;
            }

            ItemReference[] items = _gatheringOrderController.Order.Loot;
            // The tooltip list is cleared and rebuilt on each hover.
            var itemsListTooltip = _itemsListTooltip.TooltipReferences.Transform.GetComponent<ItemsListTooltip>();
            itemsListTooltip.RemoveElements();

            // The title gets a suffix such as " x3" only when there is more than one group.
            itemsListTooltip.SetupTitle(true, 
                _gatheringOrderController.Order.GetName() + (_groups > 1 ? $" x{_groups}" : ""));

            foreach (var item in items)
            {
                string text = "";

                if (item.RandomRange == true)
                {
                    // With zero or fewer groups a random range shows a plain "0" instead of a
                    // scaled range.
                    if (_groups <= 0)
                    {
                        text = $"0";
                    }
                    else
                    {
                        // Both ends scale with the group count. For example, a range of 2-5 with 3
                        // groups shows "6-15".
                        text = $"{item.AmountRange.x * _groups}-{item.AmountRange.y * _groups}";
                    }
                }
                else
                {
                    // Fixed amounts are multiplied too, so 4 per group with 3 groups shows "12",
                    // and 0 groups shows "0".
                    text = $"{item.GetAmount() * _groups}";
                }

                Sprite icon = item.ItemScheme.Data.Icon;
                string name = item.ItemScheme.Data.Name;

                var element = itemsListTooltip.CreateElement();
                element.SetTexts(text, icon, name);
            }

            _itemsListTooltip.ShowTooltipAndSnapToMouse();
        }
        #endregion
    }
}
