// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity UI package, not available outside Unity).
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton
        {
            Left,
            Right
        }

        public PointerEventData(EventSystem p_eventSystem)
        {
        }

        public InputButton button { get; set; }

        public Vector2 position { get; set; }
    }
}
