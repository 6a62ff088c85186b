// Stand-in for TMPro.TextMeshProUGUI (TextMeshPro package, not available outside Unity).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
