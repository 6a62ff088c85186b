/*
 * Base for stage installers, holding serialized stage data that derived installers can read.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public abstract class WorkStationStageInstaller : ObjectContainerInstaller
    {
        [SerializeField] 
        protected WorkStationStageData _stageData;
    }
}
