/*
 * Asset installer that binds IAnimationProjectManager to one AnimationProjectManager built with
 * the serialized config. NonLazy creates it during install rather than on first request.
 */
using ElleLia.Core.Animator.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Animator.Logic
{
    [CreateAssetMenu(menuName = "Installers/Animator/Animation Project Installer")]
    public class AnimationProjectInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private AnimationProjectConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<IAnimationProjectManager>().To<AnimationProjectManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
