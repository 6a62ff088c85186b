/*
 * Quest step that counts settlers assigned to workplaces built from one chosen blueprint and
 * completes once the count reaches _amount. When enabled, it handles newly built constructions and
 * replays every construction already in ConstructionsLookup, hooking the settler-assigned event of
 * each matching workplace. The hooked workplaces are kept so OnDisabled can unhook them. The
 * counter is saved and loaded in register slot 0, and ResetData sets it back to zero.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [NodeGroup("Workshop")]
    public class AssignSettlerToWorkplaceQuestNode : QuestNode
    {
        private static readonly string _key = "assign_to_workplace";
        [SerializeField]
        private ConstructionBlueprintSO _constructionBlueprint;
        [SerializeField]
        [Min(1)]
        private int _amount = 1;
        private ISettlementSceneManager _settlementManager;
        private int _counter;
        /// <summary>
        /// Workplaces whose OnSettlerAssigned this node has subscribed to; each is unsubscribed and
        /// the list emptied in OnDisabled.
        /// </summary>
        private List<IWorkplaceBuilingManager> _cacheTrackedWorkplaces;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _settlementManager = p_playerContainer.Scene.GetElement<ISettlementSceneManager>();
            _cacheTrackedWorkplaces = new List<IWorkplaceBuilingManager>(1);
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _settlementManager.Constructions.OnConstructionBuilt += ConstructionBuiltHandler;

            // Replays existing constructions through the same handler, so workplaces built before
            // the node was enabled are tracked too.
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
                workplace.SettlersController.OnSettlerAssigned -= SettlerAssignedHandler;
            }

            _cacheTrackedWorkplaces.Clear();
        }

        protected override void ResetData()
        {
            _counter = 0;
        }

        private void ConstructionBuiltHandler(IConstruction p_constructionManager)
        {
            // Compared by reference to the serialized blueprint asset; constructions of any other
            // blueprint are ignored.
            if (p_constructionManager.Blueprint != _constructionBlueprint)
            {
                return;
            }

            IConstructionImplementer constructionImplementer = p_constructionManager.Container.GetElement<IConstructionImplementer>(false);
            if (constructionImplementer == null)
            {
                return;
            }

            IWorkplaceBuilingManager workplaceBuildingManager = constructionImplementer as IWorkplaceBuilingManager;
            if (workplaceBuildingManager == null)
            {
                return;
            }

            workplaceBuildingManager.SettlersController.OnSettlerAssigned += SettlerAssignedHandler;
            _cacheTrackedWorkplaces.Add(workplaceBuildingManager);
        }

        private void SettlerAssignedHandler(WorkplaceAiManager p_settlerManager)
        {
            // Every assignment in a tracked workplace counts. The counter keeps growing past
            // _amount, and PublishOnProcess is raised again on each later assignment. Example:
            // with _amount 2, the second assignment publishes an update and then completion.
            _counter++;
            PublishOnUpdate();

            if (_counter >= _amount)
            {
                PublishOnProcess();
            }
        }

        public override string GetObjectiveText()
        {
            // Format arguments: {0} blueprint name, {1} current count, {2} required amount.
            return string.Format(LocalizationManager.GetLocalizedText("Quests", _key), _constructionBlueprint.Name, _counter, _amount);
        }

        protected override string SaveRegisterGuid()
        {
            return "b3178da7-9fbf-4b16-89ef-90e10b95af71";
        }

        protected override void OnSave(ISaveRegisterController p_register)
        {
            // Slot 0 holds the counter, and OnLoad reads the same slot back.
            p_register.SetValue(0, _counter);
        }

        protected override void OnLoad(ILoadRegisterController p_register)
        {
            _counter = p_register.GetValue<int>(0);
        }
    }
}
