// Stand-in for UnityEngine.UI.Button (Unity UI package, not available outside Unity).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}
