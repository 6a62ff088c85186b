/*
 * Resolves a GameCreator game-object property to the object container attached to that object. The
 * property is evaluated with the given args, and the ObjectInstaller component on the resulting
 * GameObject supplies the container.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.Core.Extensions
{
    public static class ContainerExtensions
    {
        public static IObjectContainer GetContainer(this PropertyGetGameObject p_property, Args p_args)
        {
            GameObject gameObject = p_property.Get(p_args);
            // A property that yields no object gives null rather than throwing.
            if (gameObject == null)
            {
                return null;
            }

            ObjectInstaller installer = gameObject.GetComponent<ObjectInstaller>();
            // An object without an ObjectInstaller also gives null.
            return installer != null ? installer.ObjectContainer : null;
        }
    }
}
