/*
 * Contract for buildings that expose a settlers controller typed for settler AI.
 */
namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlersControllable
    {
        SettlersController<ISettlerAiManager> SettlersController { get; }
    }
}
