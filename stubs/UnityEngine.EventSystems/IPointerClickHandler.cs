// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity UI package, not available outside Unity).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData p_eventData);
    }
}
