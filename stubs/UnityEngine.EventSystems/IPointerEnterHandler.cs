// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler (Unity UI package, not available outside Unity).
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData p_eventData);
    }
}
