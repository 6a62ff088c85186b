// Stand-in for UnityEngine.UI.Slider (Unity UI package, not available outside Unity).
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        [SerializeField] private float _value;

        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp01(value);
        }
    }
}
