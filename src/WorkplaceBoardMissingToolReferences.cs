/*
 * Missing-tool entry on the workplace board that exposes its icon and raises OnPointerChangeAction
 * with true on pointer enter and false on exit.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public class WorkplaceBoardMissingToolReferences : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image _icon;

        public Image Icon => _icon;

        public event Action<bool> OnPointerChangeAction;

        public void OnPointerEnter(PointerEventData eventData) => OnPointerChangeAction?.Invoke(true);

        public void OnPointerExit(PointerEventData eventData) => OnPointerChangeAction?.Invoke(false);
    }
}
