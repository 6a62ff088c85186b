/*
 * A tooltip listing items under a title. Rows are instantiated from a prefab under a parent
 * transform and tracked, so RemoveElements can destroy them all before a new list is built.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace ElleLia.VF.Items.Presentation
{
    public class ItemsListTooltip : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private ItemsListTooltipElement _elementPrefab;
        [SerializeField] private Transform _elementsParent;

        private readonly List<ItemsListTooltipElement> _elements = new List<ItemsListTooltipElement>();

        public void RemoveElements()
        {
            foreach (ItemsListTooltipElement element in _elements)
            {
                // Unity defers Destroy to the end of the frame, so removed rows can still exist
                // until then, while the list is cleared at once.
                Destroy(element.gameObject);
            }
            _elements.Clear();
        }

        public void SetupTitle(bool p_isVisible, string p_title)
        {
            _title.gameObject.SetActive(p_isVisible);
            // The text is set even when the title is hidden.
            _title.SetText(p_title);
        }

        public ItemsListTooltipElement CreateElement()
        {
            GameObject element = Instantiate(_elementPrefab.gameObject, _elementsParent);
            // Activated explicitly so the prefab template itself can stay inactive.
            element.SetActive(true);
            ItemsListTooltipElement tooltipElement = element.GetComponent<ItemsListTooltipElement>();
            _elements.Add(tooltipElement);
            return tooltipElement;
        }
    }
}
