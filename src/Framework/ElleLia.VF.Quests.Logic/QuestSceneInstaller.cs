/*
 * Asset-based installer that binds one eagerly created QuestSceneManager per container and passes
 * the assigned config asset as an extra constructor argument.
 */
using ElleLia.VF.Quests.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Quests.Logic
{
    [CreateAssetMenu(menuName = "Installers/Quests/Quest Scene Installer")]
    public class QuestSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private QuestSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<QuestSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
