/*
 * Installs save support on an object container by constructing a SaveObjectManager for it.
 */
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Save.Logic
{
    public class SaveObjectInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new SaveObjectManager(Container);
        }
    }
}
