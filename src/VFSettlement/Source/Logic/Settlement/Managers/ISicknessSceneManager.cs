/*
 * Contract for the scene-level sickness manager with a read-write Enabled switch.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISicknessSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        bool Enabled { get; set; }
    }
}
