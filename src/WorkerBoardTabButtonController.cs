/*
 * Worker-board tab button whose look swaps between a non-selected and a selected canvas group.
 * Hover previews the selected look, but only on tabs that are not selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public class WorkerBoardTabButtonController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Button _button;

        [SerializeField] private CanvasGroup _nonSelectedImage;
        
        [SerializeField] private CanvasGroup _selectedImage;

        private bool _isSelected;

        public Button Button => _button;

        /// <summary>
        /// Called on each tab with the chosen one; only the matching tab becomes selected, and
        /// forcing applies the new look even over a previous selection.
        /// </summary>
        public void SelectButton(WorkerBoardTabButtonController p_tabController)
        {
            _isSelected = p_tabController == this;
            ToggleSelection(_isSelected, true);
        }

        #region Interfaces implementation

        public void OnPointerEnter(PointerEventData eventData) => ToggleSelection(true);

        public void OnPointerExit(PointerEventData eventData) => ToggleSelection(false);

        #endregion

        /// <summary>
        /// Hover changes are ignored while selected, so a selected tab stays highlighted after the
        /// pointer leaves; p_isForce bypasses this.
        /// </summary>
        private void ToggleSelection(bool p_flag, bool p_isForce = false)
        {
            if (_isSelected && !p_isForce)
                return;
            
            _nonSelectedImage.alpha = p_flag ? 0 : 1;
            _selectedImage.alpha = p_flag ? 1 : 0;
        }
    }
}
