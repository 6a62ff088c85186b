// Stand-in for UnityEngine.Terrain (Unity engine, not available outside Unity): the world is a flat terrain at height 0.
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain { get; } = new Terrain();

        public float SampleHeight(Vector3 p_worldPosition) => 0f;

        public Vector3 GetPosition() => Vector3.zero;
    }
}
