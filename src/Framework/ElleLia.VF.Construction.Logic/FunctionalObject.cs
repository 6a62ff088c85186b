/*
 * Wraps one instantiated stage element object and lists the interactable managers found inside it.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public class FunctionalObject
    {
        public FunctionalObjectReferences References { get; }

        public IEnumerable<ILogicManager<IObjectContainer>> Interactables
        {
            get
            {
                // Evaluated lazily on each enumeration, including inactive children. Installers
                // are skipped if their container has no interactable manager or if that manager is
                // not an object-container logic manager.
                foreach (ObjectInstaller installer in References.Object.GetComponentsInChildren<ObjectInstaller>(true))
                {
                    if (installer.ObjectContainer.GetElement<IInteractableObjectManager>() is ILogicManager<IObjectContainer> interactable)
                    {
                        yield return interactable;
                    }
                }
            }
        }

        public FunctionalObject(GameObject p_object)
        {
            References = new FunctionalObjectReferences(p_object);
        }
    }
}
