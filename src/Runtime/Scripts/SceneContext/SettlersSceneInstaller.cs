/*
 * Binds ISettlersSceneManager to SettlersSceneManager in Zenject as one eagerly created scene-wide
 * instance.
 */
using ElleLia.Core.Architecture.Logic;
using Zenject;

namespace ElleLia.VF.Settlement.Logic
{
    internal class SettlersSceneInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ISettlersSceneManager>().To<SettlersSceneManager>().AsSingle().NonLazy();
        }
    }
}
