// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI package, not available outside Unity).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public void RaycastAll(PointerEventData p_eventData, List<RaycastResult> p_raycastResults)
        {
            p_raycastResults.Clear();
        }
    }
}
