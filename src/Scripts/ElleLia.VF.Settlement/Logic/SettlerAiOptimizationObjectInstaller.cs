/*
 * Installs a settler AI optimization manager on the object container, with a bounding sphere size
 * of 2.
 */
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerAiOptimizationObjectInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new SettlerAiOptimizationObjectManager(Container, p_boundingSphereSize: 2);
        }
    }
}
