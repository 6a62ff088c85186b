// Stand-in for Zenject.SceneContext (Zenject/Extenject, not available outside Unity).
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        [SerializeField] private List<MonoInstaller> _installers = new List<MonoInstaller>();
        [SerializeField] private List<ScriptableObjectInstaller> _scriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        public List<MonoInstaller> Installers => _installers;
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers => _scriptableObjectInstallers;
        public DiContainer Container { get; } = new DiContainer();

        public void Install()
        {
            foreach (ScriptableObjectInstaller installer in _scriptableObjectInstallers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }

            foreach (MonoInstaller installer in _installers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }

            Container.ResolveRoots();
        }
    }
}
