/*
 * Subpanel for settler information, holding a reference to the settlement manager. Its activation
 * and deactivation hooks do nothing yet.
 */
#region

using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.UI.Data;
using ElleLia.VF.UI.Presentation;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
    public partial class SettlersInfoUIController : SubpanelUIController
    {
        public SettlersInfoUIController(ref PanelControllerBaseData p_baseData) 
            : base(ref p_baseData)
        {
            // Unlike the other subpanel, the manager is resolved at construction time.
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
