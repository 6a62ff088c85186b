/*
 * Settler variant of the generic AI optimization manager; it binds the settler config type and
 * passes the container and sphere size to the base.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Fauna.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerAiOptimizationObjectManager : AiOptimizationObjectManager<SettlerAiOptimizationConfigSO>
    {
        public SettlerAiOptimizationObjectManager(IObjectContainer p_container, float p_boundingSphereSize) : base(p_container, p_boundingSphereSize)
        {
            
        }
    }
}
