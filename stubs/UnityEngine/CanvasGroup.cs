// Stand-in for UnityEngine.CanvasGroup (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }
}
