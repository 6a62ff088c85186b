// Stand-in for TMPro.TMP_Text (TextMeshPro package, not available outside Unity).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] private string _text;

        public string text
        {
            get => _text;
            set => _text = value;
        }

        public void SetText(string p_sourceText)
        {
            _text = p_sourceText;
        }
    }
}
