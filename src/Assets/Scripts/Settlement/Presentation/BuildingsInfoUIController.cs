/*
 * Subpanel controller that fetches the settlement scene manager when it is built and does nothing
 * in its pre-activation or pre-deactivation hooks.
 */
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.UI.Presentation;

namespace ElleLia.VF.Settlement.Presentation
{
    public class BuildingsInfoUIController : SubpanelUIController
    {
        private readonly ISettlementSceneManager _settlement;

        public BuildingsInfoUIController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
        {
            _settlement = SceneContainer.GetElement<ISettlementSceneManager>(true);
        }

        public override void PreActivationLogic()
        {
        }

        public override void PreDeactivationLogic()
        {
        }
    }
}
