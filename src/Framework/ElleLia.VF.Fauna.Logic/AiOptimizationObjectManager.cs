/*
 * Abstract per-object logic manager base, typed on an AiOptimizationConfigSO subtype. It fixes a
 * bounding sphere size at construction for subclasses to read.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Fauna.Data;

namespace ElleLia.VF.Fauna.Logic
{
    public abstract class AiOptimizationObjectManager<TConfig> : LogicManager<IObjectContainer> where TConfig : AiOptimizationConfigSO
    {
        public float BoundingSphereSize { get; }

        protected AiOptimizationObjectManager(IObjectContainer p_container, float p_boundingSphereSize) : base(p_container)
        {
            BoundingSphereSize = p_boundingSphereSize;
        }
    }
}
