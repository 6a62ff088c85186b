// Stand-in for GameCreator.Runtime.Common.ColorTheme (Game Creator 2, Unity asset not available outside Unity).
namespace GameCreator.Runtime.Common
{
    public static class ColorTheme
    {
        public enum Type
        {
            Yellow,
            Blue,
            Green
        }
    }
}
