/*
 * One tooltip row showing an amount text, an icon and a name, all assigned together by SetTexts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Items.Presentation
{
    public class ItemsListTooltipElement : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _amount;
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _name;

        public void SetTexts(string p_amount, Sprite p_icon, string p_name)
        {
            _amount.SetText(p_amount);
            _icon.sprite = p_icon;
            _name.SetText(p_name);
        }
    }
}
