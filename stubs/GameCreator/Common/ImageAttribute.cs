// Stand-in for GameCreator.Runtime.Common.ImageAttribute (Game Creator 2, Unity asset not available outside Unity).
using System;

namespace GameCreator.Runtime.Common
{
    public class ImageAttribute : Attribute
    {
        public ImageAttribute(Type p_icon, ColorTheme.Type p_color, Type p_overlay = null)
        {
        }
    }
}
