/*
 * Creates a WorkStationUserPlayerManager for this installer's object container when Install runs.
 */
using ElleLia.Core.Architecture.Logic;
using Zenject;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationUserPlayerInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new WorkStationUserPlayerManager(Container);
        }
    }
}
