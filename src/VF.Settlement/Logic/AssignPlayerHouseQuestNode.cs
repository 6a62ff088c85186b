/*
 * Quest step that completes when the settlement's player-house controller reports a house
 * assignment. OnInitialize must run first to cache the settlement manager, and the node listens
 * only between OnEnabled and OnDisabled. No progress is saved, since SaveRegisterGuid returns
 * null.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    [NodeGroup("Settlement")]
    public class AssignPlayerHouseQuestNode : QuestNode
    {
        private static readonly string _key = "assign_player_house";
        private SettlementSceneManager _settlementManager;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            // The as-cast leaves this null when the registered element is another
            // ISettlementSceneManager implementation.
            _settlementManager = p_playerContainer.Scene.GetElement<ISettlementSceneManager>() as SettlementSceneManager;
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _settlementManager.PlayerHouseController.OnHouseAssigned += PlayerHouseAssignedHandler;
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _settlementManager.PlayerHouseController.OnHouseAssigned -= PlayerHouseAssignedHandler;
        }

        private void PlayerHouseAssignedHandler()
        {
            PublishOnProcess();
        }

        public override string GetObjectiveText()
        {
            return LocalizationManager.GetLocalizedText("Quests", _key);
        }

        protected override string SaveRegisterGuid()
        {
            return null;
        }
    }
}
