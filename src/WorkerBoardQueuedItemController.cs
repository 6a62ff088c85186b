/*
 * UI slot for a worker-board production item, used either as a queued slot or as an option slot.
 * It shows an icon, a fill bar, a storage or population icon chosen by limit type, and an amount
 * label. Hovering switches the frame to selected and raises enter and exit events, and a left
 * click raises OnClicked. Queued slots hide the limit details, while option slots display them.
 */
using System;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public class WorkerBoardQueuedItemController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,
        IPointerClickHandler
    {
        [SerializeField] private CanvasGroup _nonSelectedFrame;

        [SerializeField] private CanvasGroup _selectedFrame;

        [SerializeField] private CanvasGroup _storageIcon;

        [SerializeField] private CanvasGroup _populationIcon;

        [SerializeField] private Image _icon;

        [SerializeField] private Button _button;

        [SerializeField] private Image _fill;

        [SerializeField] private TextMeshProUGUI _amount;

        /// <summary>
        /// Set by either Initialize method and read by UpdateDetails, so the details always follow
        /// the last initialization.
        /// </summary>
        private ProductionOrderLimitType _limitType;

        public event Action OnClicked;

        public event Action OnPointerEnterAction;

        public event Action OnPointerExitAction;


        public void UpdateFill(float p_value) => _fill.fillAmount = p_value;

        /// <summary>
        /// Amount limits show the storage icon and Percentage limits show the population icon. A
        /// positive limit of 40 shows "40%" for Percentage, "40 " with a trailing space for Amount,
        /// and the infinity sign for Infinite; zero or less clears the text.
        /// </summary>
        public void UpdateDetails(int p_limitAmount)
        {
            _storageIcon.alpha = _limitType == ProductionOrderLimitType.Amount ? 1 : 0;
            _populationIcon.alpha = _limitType == ProductionOrderLimitType.Percentage ? 1 : 0;

            if (p_limitAmount > 0)
            {
                _amount.text = _limitType == ProductionOrderLimitType.Infinite
                    ? "∞"
                    : $"{p_limitAmount}{(_limitType == ProductionOrderLimitType.Percentage ? '%' : ' ')}";
            }
            else
            {
                _amount.text = "";
            }
        }

        /// <summary>
        /// Clears button listeners and OnClicked subscribers; the pointer enter and exit events
        /// keep theirs.
        /// </summary>
        public void Dispose()
        {
            _button.onClick.RemoveAllListeners();
            OnClicked = null;
        }

        public void SelectSlot()
        {
            _nonSelectedFrame.alpha = 0;
            _selectedFrame.alpha = 1;
        }

        public void DeselectSlot()
        {
            _nonSelectedFrame.alpha = 1;
            _selectedFrame.alpha = 0;
        }

        #region Pointer interfaces implementation

        /// <summary>
        /// Listeners are invoked before the frame switches to selected.
        /// </summary>
        public void OnPointerEnter(PointerEventData p_eventData)
        {
            OnPointerEnterAction?.Invoke();
            SelectSlot();
        }

        public void OnPointerExit(PointerEventData p_eventData)
        {
            OnPointerExitAction?.Invoke();
            DeselectSlot();
        }

        /// <summary>
        /// Right and middle clicks are ignored.
        /// </summary>
        public void OnPointerClick(PointerEventData p_eventData)
        {
            if (p_eventData.button == PointerEventData.InputButton.Left)
            {
                OnClicked?.Invoke();
            }
        }

        #endregion

        /// <summary>
        /// Queued slots keep the limit type but hide the icons and the amount.
        /// </summary>
        public void InitializeQueueSlot(Sprite p_icon, float p_fill, ProductionOrderLimit p_orderLimit)
        {
            _icon.sprite = p_icon;
            UpdateFill(p_fill);
            _limitType = p_orderLimit.LimitType;
            HideDetails();
        }

        /// <summary>
        /// Option slots show the limit details at once through UpdateDetails.
        /// </summary>
        public void InitializeOptionSlot(Sprite p_icon, float p_fill, int p_limitAmount,
            ProductionOrderLimitType p_limitType)
        {
            _icon.sprite = p_icon;
            UpdateFill(p_fill);
            _limitType = p_limitType;
            UpdateDetails(p_limitAmount);
        }

        private void HideDetails()
        {
            _storageIcon.alpha = 0;
            _populationIcon.alpha = 0;
            _amount.text = "";
        }
    }
}
