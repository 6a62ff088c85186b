/*
 * Installs an InteractionObjectManager on this installer's object container by constructing it
 * with Container.
 */
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.InteractionControls.Logic
{
    public class InteractionObjectInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new InteractionObjectManager(Container);
        }
    }
}
