// Stand-in for UnityEngine.UI.Graphic (Unity UI package, not available outside Unity).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public Color color
        {
            get => _color;
            set => _color = value;
        }
    }
}
