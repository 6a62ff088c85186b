/*
 * Quest step that completes when a production building creates an order of the configured scheme.
 * While enabled, it handles OnConstructionBuilt and replays existing constructions through the
 * same handler. It subscribes to OnOrderCreated of each production building found and unhooks them
 * all when disabled. No progress is saved, since SaveRegisterGuid returns null.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [NodeGroup("Workshop")]
    public class SettlerProductionOrderQuestNode : QuestNode
    {
        private static readonly string _key = "production_order";
        [SerializeField]
        private ProductionOrderSchemeSO _orderScheme;
        private ISettlementSceneManager _settlementManager;
        /// <summary>
        /// Production buildings already subscribed to; checked before subscribing so no building is
        /// hooked twice.
        /// </summary>
        private List<IProductionBuildingManager> _cacheTrackedWorkplaces;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _settlementManager = p_playerContainer.Scene.GetElement<ISettlementSceneManager>();
            _cacheTrackedWorkplaces = new List<IProductionBuildingManager>(1);
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _settlementManager.Constructions.OnConstructionBuilt += ConstructionBuiltHandler;

            // Replaying existing constructions covers buildings finished before this node was
            // enabled.
            foreach (var constructionEntry in _settlementManager.Constructions.ConstructionsLookup)
            {
                foreach (var construction in constructionEntry.Value)
                {
                    ConstructionBuiltHandler(construction);
                }
            }
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _settlementManager.Constructions.OnConstructionBuilt -= ConstructionBuiltHandler;

            foreach (var workplace in _cacheTrackedWorkplaces)
            {
                workplace.OrdersController.OnOrderCreated -= OrderCreatedHandler;
            }

            _cacheTrackedWorkplaces.Clear();
        }

        private void ConstructionBuiltHandler(IConstruction p_constructionManager)
        {
            // No blueprint filter applies here. A construction is skipped only when it has no
            // implementer or its implementer is not a production building.
            IConstructionImplementer constructionImplementer = p_constructionManager.Container.GetElement<IConstructionImplementer>(false);
            if (constructionImplementer == null)
            {
                return;
            }

            IProductionBuildingManager workplaceBuildingManager = constructionImplementer as IProductionBuildingManager;
            if (workplaceBuildingManager == null || _cacheTrackedWorkplaces.Contains(workplaceBuildingManager))
            {
                return;
            }

            workplaceBuildingManager.OrdersController.OnOrderCreated += OrderCreatedHandler;
            _cacheTrackedWorkplaces.Add(workplaceBuildingManager);
        }

        private void OrderCreatedHandler(ProductionOrder p_productionOrder)
        {
            // Compared by reference to the serialized scheme asset; orders of other schemes are
            // ignored.
            if (p_productionOrder.Scheme != _orderScheme)
            {
                return;
            }

            PublishOnProcess();
        }

        public override string GetObjectiveText()
        {
            // The scheme name is passed as format argument {0} of the localized objective text.
            return string.Format(LocalizationManager.GetLocalizedText("Quests", _key), _orderScheme.GetName());
        }

        protected override string SaveRegisterGuid()
        {
            return null;
        }
    }
}
