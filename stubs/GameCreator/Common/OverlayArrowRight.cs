// Stand-in for GameCreator.Runtime.Common.OverlayArrowRight, an editor icon (Game Creator 2, Unity asset not available outside Unity).
namespace GameCreator.Runtime.Common
{
    public class OverlayArrowRight
    {
    }
}
