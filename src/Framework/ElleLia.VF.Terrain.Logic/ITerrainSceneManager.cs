/*
 * Member-less interface under which the terrain scene manager is bound.
 */
namespace ElleLia.VF.Terrain.Logic
{
    public interface ITerrainSceneManager
    {
    }
}
