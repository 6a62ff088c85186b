/*
 * A Zenject scriptable-object installer that binds the inventory and pouch scene managers for the
 * scene.
 */
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Items.Inventory.Pouches.Logic;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Items.Logic
{
    [CreateAssetMenu(menuName = "Installers/Items/Items Scene Installer")]
    public class ItemsSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private ItemsSceneConfigSO _config;

        public override void InstallBindings()
        {
            // AsSingle shares one instance per container, and NonLazy builds it during install.
            // Zenject resolves the constructor parameters, and WithArguments supplies the config
            // asset to PouchesSceneManager.
            Container.Bind<IInventorySceneManager>().To<InventorySceneManager>().AsSingle().NonLazy();
            Container.Bind<IPouchesSceneManager>().To<PouchesSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
