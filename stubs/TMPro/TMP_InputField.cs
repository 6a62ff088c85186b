// Stand-in for TMPro.TMP_InputField (TextMeshPro package, not available outside Unity): keeps its text.
using UnityEngine;

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
        [SerializeField] private string _text;

        public string text
        {
            get => _text;
            set => _text = value;
        }
    }
}
