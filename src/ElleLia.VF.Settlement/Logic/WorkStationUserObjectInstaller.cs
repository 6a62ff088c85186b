/*
 * Creates a WorkStationUserObjectManager for this installer's object container when Install runs.
 */
using ElleLia.Core.Architecture.Logic;
using Zenject;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationUserObjectInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new WorkStationUserObjectManager(Container);
        }
    }
}
