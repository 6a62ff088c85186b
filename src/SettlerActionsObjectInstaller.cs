/*
 * Installs a SettlerActionsObjectManager for the container; unlike the building installer it
 * passes no extra data.
 */
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerActionsObjectInstaller : ObjectContainerInstaller
    {
        public override void Install() => new SettlerActionsObjectManager(Container);
    }
}
