/*
 * Unity component that, on Install, builds a DoorInteractableManager for its object's container,
 * using the door configuration asset assigned in the Inspector.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    [RequireComponent(typeof(ObjectInstaller))]
    public class DoorInteractableInstaller : ObjectContainerInstaller
    {
        [SerializeField]
        private DoorInteractableConfigSO _config;

        public override void Install()
        {        
            new DoorInteractableManager(Container, _config);
        }
    }
}
