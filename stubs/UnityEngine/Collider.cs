// Stand-in for UnityEngine.Collider (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
    }
}
