/*
 * Asset-based installer that binds ITerrainSceneManager to a single TerrainSceneManager created
 * eagerly at install time.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Terrain.Logic
{
    [CreateAssetMenu(menuName = "Installers/Terrain/Terrain Scene Installer")]
    public class TerrainSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ITerrainSceneManager>().To<TerrainSceneManager>().AsSingle().NonLazy();
        }
    }
}
