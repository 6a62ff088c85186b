/*
 * Contract for the top-level settlement manager that gives access to the construction and settlers
 * managers, the config, the player house and a settable settlement name.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlementSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        IConstructionSceneManager Constructions { get; }

        ISettlersSceneManager Settlers { get; }

        SettlementSceneConfigSO Config { get; }

        IHouseBuildingManager PlayerHouse { get; }

        string SettlementName { get; set; }

        /// <summary>
        /// The only command on this contract; every other member is a property.
        /// </summary>
        void UnlockHouseExpeditionTable();
    }
}
