// Stand-in for UnityEngine.Renderer (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material _material;

        public Material material
        {
            get => _material ??= new Material();
            set => _material = value;
        }
    }
}
