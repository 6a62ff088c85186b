/*
 * Shows a settlement summary on a subpanel. The constructor caches text fields from the third
 * panel element. OnStart resolves the settlement and happiness managers, and it must run before
 * PreActivationLogic, which uses them. Each activation fills in the live settler count, a
 * happiness label and a filtered count of built constructions.
 */
#region

using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.Utility;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.UI.Data;
using ElleLia.VF.UI.Presentation;
using System.Linq;
using TMPro;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class GeneralInfoUIController : SubpanelUIController
    {
        /// <summary>
        /// Each label is looked up by name in the third panel element, so the panel must have
        /// children with these exact names. The filters decide which construction types count as
        /// buildings.
        /// </summary>
        public GeneralInfoUIController(ref PanelControllerBaseData p_baseData,ConstructionTypeSO[] p_filters ) : base(ref p_baseData)
        {
            _filters = p_filters;
            _populationText = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("Population");
            _workersText = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("Workers");
            _buildingsText = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("Buildings");
            _taxBalanceText = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("Tax Balance");
            _taxesText = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("Taxes");
            _salariesText = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("Salaries");
            _happinessText = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("Happiness");
            _protectionText = PanelReferences.PanelElements[2].GetReference<TextMeshProUGUI>("Protection");
        }

        public override void OnStart()
        {
            // The managers are resolved here, not in the constructor, so they are only available
            // once OnStart has run.
            _settlementManager = SceneContainer.GetElement<ISettlementSceneManager>(true);
            _happinessManager = SceneContainer.GetElement<IHappinessSceneManager>(true);
        }

        public override void PreActivationLogic()
        {
            // Only settlers in the alive collection are counted.
            _populationText.text = _settlementManager.Settlers.AliveSettlers.Count.ToString();
            _happinessText.text = ResolveHappinessLevel();
            SetBuildingsText();
            _taxBalanceText.text = "0";
        }

        /// <summary>
        /// Returns the name of the first configured level whose range contains the current
        /// happiness, so overlapping ranges resolve in array order. If no range matches, it falls
        /// back to the first level, so the config needs at least one entry.
        /// </summary>
        private string ResolveHappinessLevel()
        {
            var settlementHappiness = _happinessManager.GetSettlementHappiness();
            HappinessLevelData[] happinessLevels = _happinessManager.Config.HappinessLevels;
            foreach (var level in happinessLevels)
            {
                if (MathUtils.IsWithinRange(level.Range, settlementHappiness))
                {
                    return level.Name;
                }
            }

            return happinessLevels[0].Name;
        }

        private void SetBuildingsText()
        {
            // Flattens every lookup bucket and keeps only non-null constructions in the Built
            // state.
            var buildings = _settlementManager.Constructions.ConstructionsLookup
                .SelectMany(x => x.Value.Where(y => y is { State: ConstructionState.Built }));
            
            int counter = 0;
            foreach (var building in buildings)
            {
                // The break counts a building once even if its type appears in several filters.
                // For example, with filters [A, B] and built types A, C, A, the count is 2.
                for (int i = 0; i < _filters.Length; i++)
                {
                    if (building.Blueprint.ConstructionType == _filters[i])
                    {
                        counter++;
                        break;
                    }
                }
            }
            
            _buildingsText.text = counter.ToString();
        }
    }
}
