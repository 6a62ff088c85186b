/*
 * Holds the settlers info panel's read-only reference to the settlement manager.
 */
#region

using ElleLia.VF.Settlement.Logic;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class SettlersInfoUIController
    {
        private readonly ISettlementSceneManager _settlement;
    }
}
