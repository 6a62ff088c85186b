/*
 * Contract for house buildings: the base building with a settlers controller and saving, plus
 * house data and a player-house flag.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IHouseBuildingManager : IBuildingObjectManager<HouseObjectConfigSO>,
        ISettlersControllable, ISavableObjectManager
    {
        bool IsPlayerHouse { get; }
        HouseBuildingData Data { get; }
    }
}
