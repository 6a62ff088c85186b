// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package, not available outside Unity).
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private RectTransform _content;
        [SerializeField] private float _verticalNormalizedPosition = 1f;

        public RectTransform content
        {
            get => _content;
            set => _content = value;
        }

        public float verticalNormalizedPosition
        {
            get => _verticalNormalizedPosition;
            set => _verticalNormalizedPosition = value;
        }
    }
}
