/*
 * Handles the settlement name shown on the HUD and the panel for picking it. At start the name is
 * replaced by a random example name and the picker is hidden. The SetPickNamePanel coroutine opens
 * the picker, halts time, frees the cursor and wires up the buttons. SubmitName undoes those steps
 * and commits the input text as the name.
 */
#region

using ElleLia.Core.Time.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.Services.Unity.Time;
using ElleLia.VF.Settlement.Logic;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class SettlementHudUIController : PanelController
    {
        public override void OnDispose()
        {
            // Unsubscribes from the post-load event so the disposed controller is no longer
            // called.
            base.OnDispose();
            _saveProjectManager.OnPostGameplayLoad -= PostGameplayLoadHandler;
        }
        
        public override void OnStart()
        {
            // The displayed name is the random pick, because SetRandomPickName overwrites the
            // settlement name first.
            SetRandomPickName();
            _settlementNameText.text = _settlement.SettlementName;
            _pickSettlementNamePanel.SetActive(false);
        }
        
        private IEnumerator SetPickNamePanel()
        {
            // Waits one frame before changing the panels.
            yield return null;
            _settlementNamePanel.SetActive(false);
            _pickSettlementNamePanel.SetActive(true);
            _time.SetTimeMode(TimeMode.Halt);
            SetCursorAvailability(true);
            SetRandomPickName();
            _pickNameSubmitButton.onClick.AddListener(SubmitName);
            _pickNameRandomNameButton.onClick.AddListener(SetRandomPickName);
        }

        private void SetRandomPickName()
        {
            _settlement.SettlementName = GetRandomSettlementName();
            _pickNameInputField.text = _settlement.SettlementName;
        }

        private void SubmitName()
        {
            _settlementNamePanel.SetActive(true);
            _pickSettlementNamePanel.SetActive(false);
            _time.SetTimeMode(TimeMode.Normal);
            SetCursorAvailability(false);
            // The input field text wins over any random name set earlier.
            _settlement.SettlementName = _pickNameInputField.text;
            _settlementNameText.text = _settlement.SettlementName;
            _pickNameSubmitButton.onClick.RemoveAllListeners();
        }

        private void RefreshSettlementName()
        {
            _settlementNameText.text = _settlement.SettlementName;
            // SubmitName then replaces the name with the input field text and closes the picker.
            SubmitName();
        }
        
        private string GetRandomSettlementName()
        {
            int oldIndex = _lastRandomIndex;
            do
            {
                // The upper bound of the integer Random.Range is exclusive. With three names and a
                // last index of 1, a roll of 1 is rolled again.
                _lastRandomIndex = Random.Range(0, _settlement.Config.SettlementExampleNames.Length);
            }
            while (oldIndex == _lastRandomIndex && _settlement.Config.SettlementExampleNames.Length > 1);

            // With no configured names the index is 0 but unused, and an empty string is returned.
            return _settlement.Config.SettlementExampleNames.Length > 0 ? _settlement.Config.SettlementExampleNames[_lastRandomIndex] : "";
        }

        private bool IsPickNamePanelActive()
        {
            return _pickSettlementNamePanel.activeInHierarchy;
        }
    }
}
