/*
 * One button on the extraction board, tied to a gathering order. SetupButton must run first: it
 * records whether the order is unlocked, shows the lock overlay and progress, and applies the
 * order's enabled state as the selection. Hovering highlights an unlocked, unselected button,
 * reports the hover through OnPointerAction and shows a tooltip listing the order's loot. Clicking
 * an unlocked button plays a sound, toggles the order's Enabled flag, updates the selection and
 * raises OnItemSelection.
 */
using AK.Wwise;
using ElleLia.Core.Audio.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Presentation;
using ElleLia.VF.Settlement.Logic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEngine.GraphicsBuffer;

namespace ElleLia.VF.Settlement.Presentation
{
    public class ExtractionBoardItemUIController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        #region Inspector
        [SerializeField]
        private Button _button;
        [SerializeField]
        private CanvasGroup _nonSelectedImage;
        [SerializeField]
        private CanvasGroup _selectedImage;
        [SerializeField]
        private CanvasGroup _blockingRect;
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private UiElement _difficultyMarkersContainer;
        [SerializeField]
        private TextMeshProUGUI _progressBarText;
        [SerializeField]
        private Slider _progressBar;
        #endregion


        #region Fields
        /// <summary>
        /// Receives this button and true on pointer enter, or false on pointer exit.
        /// </summary>
        public Action<ExtractionBoardItemUIController, bool> OnPointerAction;
        public Action OnItemSelection;
        private bool _isSelected;
        private bool _isUnlocked;
        private TooltipController _itemsListTooltip;
        private GatheringOrderController _gatheringOrderController;
        private ExtractionBoardUISFXCollection _sfxCollection;
        private Camera _currentCamera;
        #endregion


        #region Properties
        public Button Button => _button;
        public GatheringOrderController CurrentController => _gatheringOrderController;
        #endregion


        #region Methods
        public void SetupButton(GatheringOrderController p_order, TooltipController p_itemsListTooltip, float p_currentPercentage,
                                ExtractionBoardUISFXCollection p_sfxCollection)
        {
            // The unlock state is set before SetPercentage, because SetPercentage checks it.
            _isUnlocked = !p_order.Locked;
            // An opaque blocking rect covers locked orders, and unlocked ones hide it.
            _blockingRect.alpha = _isUnlocked ? 0 : 1;
            _itemsListTooltip = p_itemsListTooltip;
            _sfxCollection = p_sfxCollection;
            _currentCamera = Camera.main;
            SetPercentage(p_currentPercentage);

            _gatheringOrderController = p_order;
            _icon.sprite = p_order.Order.GetIcon();
            
            SetButtonSelection(_gatheringOrderController.Enabled);
        }

        public void SetButtonSelection(bool p_isSelected)
        {
            _isSelected = p_isSelected;
            // Forced, so the stored selection is drawn even on locked buttons, which ignore hover
            // highlighting.
            ToggleSelection(_isSelected, true);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            ToggleSelection(true);
            OnPointerAction?.Invoke(this, true);
            TooltipMouseHandler(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            ToggleSelection(false);
            OnPointerAction?.Invoke(this, false);
            TooltipMouseHandler(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks before setup or on a locked order are ignored.
            if (_gatheringOrderController == null || !_isUnlocked)
                return;

            // The sound is posted on the main camera cached at setup and is skipped when no event
            // is assigned.
            _sfxCollection.SelectButtonSFX?.Post(_currentCamera.gameObject);
            // The order's own flag is the source of truth, and the button's selection just mirrors
            // it afterwards.
            _gatheringOrderController.Enabled = !_gatheringOrderController.Enabled;
            SetButtonSelection(_gatheringOrderController.Enabled);
            OnItemSelection?.Invoke();
        }

        public void SetPercentage(double p_percentage)
        {
            // Locked orders show an empty bar with no text, whatever percentage is passed.
            if (!_isUnlocked)
            {
                _progressBar.value = 0;
                _progressBarText.text = "";
                return;
            }

            _progressBar.value = (float)p_percentage;
            // The percentage is a 0 to 1 fraction. For example, 0.456 fills the bar to 0.456 and
            // shows "46%".
            _progressBarText.text = $"{Mathf.RoundToInt((float)p_percentage * 100)}%";
        }

        private void ToggleSelection(bool p_flag, bool p_isForce = false)
        {
            // Hover changes are ignored on locked buttons and on selected ones, so a selected
            // button stays highlighted after the pointer leaves. Forced calls skip both checks.
            if (_isUnlocked == false && p_isForce == false)
                return;

            if (_isSelected && !p_isForce)
                return;

            _nonSelectedImage.alpha = p_flag ? 0 : 1;
            _selectedImage.alpha = p_flag ? 1 : 0;
        }

        private void TooltipMouseHandler(bool p_flag)
        {
            if (!p_flag)
            {
                _itemsListTooltip.HideTooltip();
                return;
            }

            ItemReference[] items = _gatheringOrderController.Order.Loot;
            // The tooltip list is cleared and rebuilt on every hover, so entries never pile up
            // between hovers.
            var itemsListTooltip = _itemsListTooltip.TooltipReferences.Transform.GetComponent<ItemsListTooltip>();
            itemsListTooltip.RemoveElements();

            itemsListTooltip.SetupTitle(true, _gatheringOrderController.Order.GetName());

            foreach (var item in items)
            {
                string text = "";

                if (item.RandomRange == true)
                {
                    // Random loot shows its range, for example "2-5", and fixed loot shows its
                    // single amount.
                    text = $"{item.AmountRange.x}-{item.AmountRange.y}";
                }
                else
                {
                    text = $"{item.GetAmount()}";
                }

                Sprite icon = item.ItemScheme.Data.Icon;
                string name = item.ItemScheme.Data.Name;
                
                var element = itemsListTooltip.CreateElement();
                element.SetTexts(text, icon, name);
            }

            // The tooltip is shown only after all its entries are built.
            _itemsListTooltip.ShowTooltipAndSnapToMouse();
        }
        #endregion
    }
}
