/*
 * A well building: configured by a well config, a workplace, and savable.
 */
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWellBuildingManager : IBuildingObjectManager<WellObjectConfigSO>,
        IWorkplaceBuilingManager, ISavableObjectManager
    {
    }
}
