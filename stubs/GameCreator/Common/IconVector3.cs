// Stand-in for GameCreator.Runtime.Common.IconVector3, an editor icon (Game Creator 2, Unity asset not available outside Unity).
namespace GameCreator.Runtime.Common
{
    public class IconVector3
    {
    }
}
