// Stand-in for UnityEngine.RectTransform (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        [field: SerializeField] public Vector2 anchoredPosition { get; set; }
    }
}
