// Stand-in for UnityEngine.GraphicsBuffer (Unity engine, not available outside Unity): only imported with `using static`.
namespace UnityEngine
{
    public sealed class GraphicsBuffer
    {
    }
}
