/*
 * Abstract panel controller base that only forwards its base data to PanelController.
 */
using ElleLia.Core.UI.Logic;

namespace ElleLia.VF.UI.Presentation
{
    public abstract class SubpanelUIController : PanelController
    {
        protected SubpanelUIController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
        {
        }
    }
}
