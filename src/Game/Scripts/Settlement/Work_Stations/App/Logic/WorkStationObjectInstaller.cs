/*
 * Unity component that, when installed, creates a work station manager for this object's container
 * from the serialized config and data, without keeping a reference to it.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField, Header("Config")]
        private WorkStationConfigSO _config;
        
        [SerializeField, Header("Data")]
        private WorkStationData _data;
        
        public override void Install()
        {
            new WorkStationObjectManager(Container, _config, _data);
        }
    }
}
