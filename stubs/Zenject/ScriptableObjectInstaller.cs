// Stand-in for Zenject.ScriptableObjectInstaller (Zenject/Extenject, not available outside Unity).
using UnityEngine;

namespace Zenject
{
    public abstract class ScriptableObjectInstaller : ScriptableObject
    {
        public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }
}
