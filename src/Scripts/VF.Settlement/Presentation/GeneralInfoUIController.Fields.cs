/*
 * Holds the general info panel's state: one text element for each settlement statistic it shows,
 * the construction types used as filters, and references to the settlement and happiness managers.
 */
#region

using ElleLia.VF.Construction.Data;
using ElleLia.VF.Settlement.Logic;
using TMPro;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class GeneralInfoUIController
    {
        private TextMeshProUGUI _populationText;
        private TextMeshProUGUI _workersText;
        private TextMeshProUGUI _buildingsText;
        private TextMeshProUGUI _taxBalanceText;
        private TextMeshProUGUI _taxesText;
        private TextMeshProUGUI _salariesText;
        private TextMeshProUGUI _happinessText;
        private TextMeshProUGUI _protectionText;
        private ConstructionTypeSO[] _filters;
        private ISettlementSceneManager _settlementManager;
        private IHappinessSceneManager _happinessManager;
    }
}
