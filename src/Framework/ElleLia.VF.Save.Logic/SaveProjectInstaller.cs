/*
 * Asset-based installer that binds ISaveProjectManager to a single, eagerly created
 * SaveProjectManager.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Save.Logic
{
    [CreateAssetMenu(menuName = "Installers/Save/Save Project Installer")]
    public class SaveProjectInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ISaveProjectManager>().To<SaveProjectManager>().AsSingle().NonLazy();
        }
    }
}
