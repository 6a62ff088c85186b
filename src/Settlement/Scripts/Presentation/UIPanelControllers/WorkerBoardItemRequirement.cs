/*
 * Shows one item requirement on the worker board as the item's icon and a "current/desired" amount
 * text. ChangeData sets the item ID, both amounts and the icon together and redraws the text once.
 * The DesireAmount and CurrentAmount setters each redraw the text after a single change.
 */
#region Usings

using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
    public class WorkerBoardItemRequirement : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private Image _iconImage;

        [SerializeField]
        private TextMeshProUGUI _amountText;

        private int _desireAmount;

        private int _currentAmount;

        #endregion

        #region Properties

        internal int DesireAmount
        {
            get
            {
                return _desireAmount;
            }
            set
            {
                _desireAmount = value;
                UpdateAmountText();
            }
        }

        internal int CurrentAmount
        {
            get
            {
                return _currentAmount;
            }
            set
            {
                _currentAmount = value;
                UpdateAmountText();
            }
        }

        public UlongID ItemID { get; private set; }

        #endregion

        #region Public methods

        public void ChangeData(ItemSchemeSO p_itemScheme, int p_currentAmount, int p_desireAmount)
        {
            // The ID takes the scheme's element ID value with 0 as its second part.
            ItemID = new(p_itemScheme.ElementID.Value, 0);
            // Writing the backing fields instead of the properties avoids two redraws before the
            // final one below.
            _currentAmount = p_currentAmount;
            _desireAmount = p_desireAmount;

            _iconImage.sprite = p_itemScheme.Data.Icon;
            UpdateAmountText();
        }

        #endregion

        #region Private methods

        private void UpdateAmountText()
        {
            // For 3 items held out of 10 needed, the text reads "3/10".
            _amountText.text = $"{_currentAmount}/{_desireAmount}";
        }

        #endregion
    }
}
