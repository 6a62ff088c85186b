// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        [field: SerializeField] public Transform rootBone { get; set; }
        [field: SerializeField] public Transform[] bones { get; set; } = new Transform[0];
    }
}
