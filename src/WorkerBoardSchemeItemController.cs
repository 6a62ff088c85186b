/*
 * Worker-board scheme entry that exposes its icon and label and raises OnPointerChangeAction with
 * true on pointer enter and false on exit, so listeners can react to hover.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public class WorkerBoardSchemeItemController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image _icon;

        [SerializeField] private TextMeshProUGUI _label;

        public Image Icon => _icon;

        public TextMeshProUGUI Label => _label;

        public event Action<bool> OnPointerChangeAction;

        public void OnPointerEnter(PointerEventData eventData) => OnPointerChangeAction?.Invoke(true);

        public void OnPointerExit(PointerEventData eventData) => OnPointerChangeAction?.Invoke(false);
    }
}
