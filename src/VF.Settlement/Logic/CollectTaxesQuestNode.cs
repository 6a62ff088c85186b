/*
 * Quest step that completes on any tax collection reported by the scene's taxes manager, whatever
 * the amount. It caches the manager in OnInitialize and listens only between OnEnabled and
 * OnDisabled. It saves no state, since SaveRegisterGuid returns null.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public class CollectTaxesQuestNode : QuestNode
    {
        private static readonly string _key = "collect_taxes";
        private ITaxesSceneManager _taxesManager;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _taxesManager = p_playerContainer.Scene.GetElement<ITaxesSceneManager>();
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _taxesManager.OnTaxCollected += TaxesCollectedHandler;
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _taxesManager.OnTaxCollected -= TaxesCollectedHandler;
        }

        /// <summary>
        /// The collected amount is ignored; a single collection is enough to publish completion.
        /// </summary>
        private void TaxesCollectedHandler(int p_taxCollected)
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
