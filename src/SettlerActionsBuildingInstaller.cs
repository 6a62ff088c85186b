/*
 * Unity-serialized installer that, when Install runs, builds a SettlerActionsBuildingManager for
 * the container and hands it the data asset assigned in the inspector.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerActionsBuildingInstaller : ObjectContainerInstaller
    {
        [SerializeField] private SettlerActionsBuildingData _data;

        public SettlerActionsBuildingData Data => _data;
        
        public override void Install() => new SettlerActionsBuildingManager(Container, _data);
    }
}
