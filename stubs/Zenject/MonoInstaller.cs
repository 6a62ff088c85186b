// Stand-in for Zenject.MonoInstaller (Zenject/Extenject, not available outside Unity).
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }
}
