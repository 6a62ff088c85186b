/*
 * Registers the settlement scene's configuration assets and scene managers in a Zenject container.
 * InstallBindings binds the serialized config assets first and then the managers. Each config
 * asset is bound as itself. Each manager interface is mapped to its concrete class. Managers whose
 * constructors take a config, such as SettlementSceneManager taking SettlementSceneConfigSO,
 * receive the bound asset through injection.
 */
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Settlement.Logic
{
    [CreateAssetMenu(menuName = "Installers/Settlement/Settlement Scene Installer")]
    public class SettlementSceneInstallerSO : ScriptableObjectInstaller
    {
        /// <summary>
        /// Each of these assets is assigned in the inspector and handed to the container unchanged
        /// by FromInstance.
        /// </summary>
        [SerializeField] private SettlementSceneConfigSO _config;
        [SerializeField] private WorkSceneConfigSO _workConfig;
        [SerializeField] private StorageSceneConfigSO _storageConfig;
        [SerializeField] private TaxesSceneConfigSO _taxesConfig;
        [SerializeField] private SettlersSceneConfigSO _settlersConfig;
        [SerializeField] private HappinessSceneConfigSO _happinessConfig;
        [SerializeField] private SettlersConsumptionConfigSO _consumptionConfig;

        public override void InstallBindings()
        {
            BindConfigs();
            BindManagers();
        }

        private void BindConfigs()
        {
            Container.Bind<WorkSceneConfigSO>().FromInstance(_workConfig).AsSingle().NonLazy();
            Container.Bind<SettlementSceneConfigSO>().FromInstance(_config).AsSingle().NonLazy();
            Container.Bind<StorageSceneConfigSO>().FromInstance(_storageConfig).AsSingle().NonLazy();
            Container.Bind<TaxesSceneConfigSO>().FromInstance(_taxesConfig).AsSingle().NonLazy();
            Container.Bind<SettlersSceneConfigSO>().FromInstance(_settlersConfig).AsSingle().NonLazy();
            Container.Bind<HappinessSceneConfigSO>().FromInstance(_happinessConfig).AsSingle().NonLazy();
            Container.Bind<SettlersConsumptionConfigSO>().FromInstance(_consumptionConfig).AsSingle().NonLazy();
        }

        private void BindManagers()
        {
            // AsSingle gives one shared instance per container, and NonLazy builds it when the
            // container starts rather than on first request.
            Container.Bind<ISettlementSceneManager>().To<SettlementSceneManager>().AsSingle().NonLazy();
            Container.Bind<IStorageSceneManager>().To<StorageSceneManager>().AsSingle().NonLazy();
            Container.Bind<ITaxesSceneManager>().To<TaxesSceneManager>().AsSingle().NonLazy();
            Container.Bind<IHappinessSceneManager>().To<HappinessSceneManager>().AsSingle().NonLazy();
            Container.Bind<ISettlersConsumptionSceneManager>().To<SettlersConsumptionSceneManager>().AsSingle().NonLazy();
        }
    }
}
