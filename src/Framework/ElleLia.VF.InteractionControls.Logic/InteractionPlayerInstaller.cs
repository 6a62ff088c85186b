/*
 * Installs an InteractionPlayerManager on this installer's object container by constructing it
 * with Container.
 */
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.InteractionControls.Logic
{
    public class InteractionPlayerInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new InteractionPlayerManager(Container);
        }
    }
}
