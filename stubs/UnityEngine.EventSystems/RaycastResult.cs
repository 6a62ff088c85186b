// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity UI package, not available outside Unity).
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
