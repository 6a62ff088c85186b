/*
 * Tab button on the extraction board that keeps a highlight while selected and shows a hover
 * highlight otherwise. SelectButton is given the chosen tab, so each tab can tell whether it is
 * the one selected and redraw to match.
 */
using ElleLia.Core.UI.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public class ExtractionBoardTabButtonController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        #region Inspector
        [SerializeField]
        private Button _button;
        [SerializeField]
        private CanvasGroup _nonSelectedImage;
        [SerializeField]
        private CanvasGroup _selectedImage;
        #endregion


        #region Fields
        private bool _isSelected;
        #endregion


        #region Accessors
        public Button Button => _button;
        #endregion


        #region Methods
        public void SelectButton(ExtractionBoardTabButtonController p_tabController)
        {
            // Every tab gets the same argument, and only the tab equal to it becomes selected, so
            // one call per tab updates the whole set.
            _isSelected = (p_tabController == this);
            ToggleSelection(_isSelected, true);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            ToggleSelection(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            ToggleSelection(false);
        }

        private void ToggleSelection(bool p_flag, bool p_isForce = false)
        {
            // Hover enter and exit are ignored on the selected tab, so its highlight stays on.
            // Forced calls from SelectButton always redraw.
            if (_isSelected && !p_isForce)
                return;

            _nonSelectedImage.alpha = p_flag ? 0 : 1;
            _selectedImage.alpha = p_flag ? 1 : 0;
        }
        #endregion
    }
}
