/*
 * Wires up the settlement HUD. The constructor takes the name display from the first panel element
 * and the name-picking input and buttons from the second. It looks up the settlement, time and
 * save managers and starts the pick-name coroutine. After a gameplay load, the save manager's
 * event copies the loaded settlement name into the input field and refreshes the name.
 */
#region

using ElleLia.Core.Time.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class SettlementHudUIController
    {
        private GameObject _settlementNamePanel;
        private TextMeshProUGUI _settlementNameText;
        private GameObject _pickSettlementNamePanel;
        private TMP_InputField _pickNameInputField;
        private Button _pickNameSubmitButton;
        private Button _pickNameRandomNameButton;
        private ISettlementSceneManager _settlement;
        private ITimeProjectManager _time;
        private ISaveProjectManager _saveProjectManager;
        private int _lastRandomIndex = -1;

        public SettlementHudUIController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
        {
            // Element 0 must be the name display and element 1 the name-picking panel; these
            // indexes are fixed.
            _settlementNamePanel = PanelReferences.PanelElements[0].gameObject;
            _settlementNameText = PanelReferences.PanelElements[0].GetReference<TextMeshProUGUI>("Settlement_Name");

            _pickSettlementNamePanel = PanelReferences.PanelElements[1].gameObject;
            _pickNameInputField = PanelReferences.PanelElements[1].GetReference<TMP_InputField>("Name_Input_Field");
            _pickNameSubmitButton = PanelReferences.PanelElements[1].GetReference<Button>("Submit_Button");
            _pickNameRandomNameButton = PanelReferences.PanelElements[1].GetReference<Button>("Random_Name_Button");

            _settlement = SceneContainer.GetElement<ISettlementSceneManager>(true);
            _time = SceneContainer.Project.GetElement<ITimeProjectManager>();
            _saveProjectManager = SceneContainer.Project.GetElement<ISaveProjectManager>(true);
            _saveProjectManager.OnPostGameplayLoad += PostGameplayLoadHandler;
            PanelReferences.StartCoroutine(SetPickNamePanel());
        }

        private void PostGameplayLoadHandler()
        {
            // Stops every coroutine on PanelReferences, including the pick-name one started in the
            // constructor, before the loaded name is applied.
            PanelReferences.StopAllCoroutines();
            _pickNameInputField.text = _settlement.SettlementName;
            RefreshSettlementName();
        }
    }
}
