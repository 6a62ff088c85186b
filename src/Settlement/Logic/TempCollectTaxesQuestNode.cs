/*
 * Quest node that reports progress each time any tax chest collects coins. It listens to the
 * static TaxChestObjectManager.OnCoinsCollected while enabled and unsubscribes when disabled.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.UI.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class TempCollectTaxesQuestNode : QuestNode
    {
        private static readonly string _key = "collect_taxes";

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            TaxChestObjectManager.OnCoinsCollected += CoinsCollectedHandler;
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            TaxChestObjectManager.OnCoinsCollected -= CoinsCollectedHandler;
        }

        private void CoinsCollectedHandler() => PublishOnProcess();

        public override string GetObjectiveText() => LocalizationManager.GetLocalizedText("Quests", _key);
        /// <summary>
        /// Returns null, so this node supplies no save register id.
        /// </summary>
        protected override string SaveRegisterGuid() => null;
    }
}
