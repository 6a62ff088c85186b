/*
 * Quest step that completes when the settlement's settler count reaches _requiredSettlers. On
 * enable it seeds the counter from the current alive settlers. It then adjusts the counter by one
 * on each add or remove event from the settlement AI manager, re-checking after every change. The
 * counter is saved in register slot 0 and passed to localization together with the required total.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [NodeGroup("Settlers")]
    public class SettlersAmountQuestNode : QuestNode
    {
        [SerializeField]
        private int _requiredSettlers = 10;
        private int _counter;
        private ISettlementAiSceneManager _settlementAiManager;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _settlementAiManager = p_playerContainer.Scene.GetElement<ISettlementAiSceneManager>();
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _settlementAiManager.OnAddSettler += SettlerAddedHandler;
            _settlementAiManager.OnRemoveSettler += SettlerRemovedHandler;
            // Overwrites any loaded or reset value, so the count starts from the live settler list
            // each time the node is enabled.
            _counter = p_playerContainer.Scene.GetElement<ISettlementSceneManager>().Settlers.AliveSettlers.Count;

            CheckSettlersAmount();
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _settlementAiManager.OnAddSettler -= SettlerAddedHandler;
            _settlementAiManager.OnRemoveSettler -= SettlerRemovedHandler;
        }

        protected override void ResetData()
        {
            _counter = 0;
        }

        private void SettlerAddedHandler(ISettlerAiManager p_settlerManager)
        {
            _counter++;
            CheckSettlersAmount();
        }

        private void SettlerRemovedHandler(ISettlerAiManager p_settlerManager)
        {
            // Removals lower the counter, but a completion already published is not withdrawn
            // here.
            _counter--;
            CheckSettlersAmount();
        }

        private void CheckSettlersAmount()
        {
            PublishOnUpdate();

            // Example: with 10 required and 9 counted, one more settler makes 10 and publishes
            // completion.
            if (_counter >= _requiredSettlers)
            {
                PublishOnProcess();
            }
        }

        protected override object[] GetLocalizedArgs()
        {
            // Localization arguments: {0} current count, {1} required count.
            return new object[] { _counter, _requiredSettlers };
        }

        protected override string SaveRegisterGuid()
        {
            return "b3178da7-9fbf-4b16-89ef-90e10b95af71";
        }

        protected override void OnSave(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, _counter);
        }

        protected override void OnLoad(ILoadRegisterController p_register)
        {
            _counter = p_register.GetValue<int>(0);
        }
    }
}
