/*
 * Quest graph node that unlocks the expedition table through the settlement scene manager; whether
 * the house content or the outdoor table appears depends on whether a player house is assigned.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    [NodeGroup("Settlement")]
    public class UnlockExpeditionTableLogicNode : LogicNode
    {
        protected override void OnExecute(IObjectContainer p_playerContainer)
        {
            ISettlementSceneManager settlementSceneManager = p_playerContainer.Scene.GetElement<ISettlementSceneManager>(true);
            settlementSceneManager.UnlockHouseExpeditionTable();
        }
    }
}
