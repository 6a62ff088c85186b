/*
 * Scene-level terrain manager with no behavior beyond the base LogicManager, to which it passes
 * the container.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Terrain.Logic
{
    public class TerrainSceneManager : LogicManager<ISceneContainer>, ITerrainSceneManager
    {
        public TerrainSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }
    }
}
