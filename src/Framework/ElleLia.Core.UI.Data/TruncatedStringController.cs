/*
 * Shortens its text once, on the first Update, to at most the configured number of characters plus
 * an ellipsis. Setting WasCheckedForTruncate back to false repeats the check on the next frame.
 */
using TMPro;
using UnityEngine;

namespace ElleLia.Core.UI.Data
{
    public class TruncatedStringController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _text;
        [SerializeField] private int _maxCharacters;

        public bool WasCheckedForTruncate { get; set; }

        private void Update()
        {
            if (WasCheckedForTruncate)
            {
                return;
            }

            WasCheckedForTruncate = true;
            string text = _text.text;
            if (text != null && text.Length > _maxCharacters)
            {
                // With a maximum of 5, "Hello world" becomes "Hello...".
                _text.text = text.Substring(0, _maxCharacters) + "...";
            }
        }
    }
}
