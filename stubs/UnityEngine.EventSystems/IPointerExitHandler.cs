// Stand-in for UnityEngine.EventSystems.IPointerExitHandler (Unity UI package, not available outside Unity).
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData p_eventData);
    }
}
