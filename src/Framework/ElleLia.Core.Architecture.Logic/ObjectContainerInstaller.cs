/*
 * Base for per-component installers that ObjectInstaller.Awake runs. Container looks up the
 * sibling ObjectInstaller on every access.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    [RequireComponent(typeof(ObjectInstaller))]
    public abstract class ObjectContainerInstaller : MonoBehaviour
    {
        protected IObjectContainer Container => GetComponent<ObjectInstaller>().ObjectContainer;

        public abstract void Install();
    }
}
